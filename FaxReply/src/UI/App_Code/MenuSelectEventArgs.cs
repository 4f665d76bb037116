using System.Windows;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// メニュー (サムネイル) が選択された際のイベントデータ
    /// </summary>
    public class MenuSelectEventArgs : RoutedEventArgs
    {
        #region フィールド

        /// <summary>選択された項目のデータ</summary>
        private object returnData;

        #endregion

        #region プロパティ

        /// <summary>
        /// 選択された項目のデータ (サムネイルの場合はページ番号) を取得します。
        /// </summary>
        public object ReturnData
        {
            get { return returnData; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// publicコンストラクタ
        /// </summary>
        /// <param name="id">ルーテッドイベント</param>
        /// <param name="returnData">選択された項目のデータ</param>
        public MenuSelectEventArgs(RoutedEvent id, object returnData)
            : base(id)
        {
            this.returnData = returnData;
        }
        #endregion
    }
}
