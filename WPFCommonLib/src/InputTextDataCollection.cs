using System.Collections.ObjectModel;

namespace WPFCommonLib
{
    /// <summary>
    /// 編集テキストデータ
    /// </summary>
    public class InputTextDataWrapper
    {
    }

    /// <summary>
    /// 編集テキストデータの一覧
    /// </summary>
    public class InputTextDataCollection : Collection<InputTextDataWrapper>
    {
    }
}
