using System.Windows;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// 文書画像の生成が終わった際のイベントデータ
    /// </summary>
    public class FinishSynthesizeImageEventArgs : RoutedEventArgs
    {
    }
}
