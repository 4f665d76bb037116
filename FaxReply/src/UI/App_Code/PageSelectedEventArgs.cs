/*
 * Carries the page number and the new checkbox state of a page-selection change through a routed
 * event.
 */
using System.Windows;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// ページの選択チェックボックスの状態が変わった際のイベントデータ
    /// </summary>
    public class PageSelectedEventArgs : RoutedEventArgs
    {
        #region フィールド

        /// <summary>対象ページ</summary>
        private int pageNo;

        /// <summary>チェックされているか否か</summary>
        private bool isChecked;

        #endregion

        #region プロパティ

        /// <summary>
        /// 対象ページを取得します。
        /// </summary>
        public int PageNo
        {
            get { return pageNo; }
        }

        /// <summary>
        /// チェックされているか否かを取得します。
        /// </summary>
        /// <value>チェックされている場合はtrue、そうでなければfalse。</value>
        public bool IsChecked
        {
            get { return isChecked; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// publicコンストラクタ
        /// </summary>
        /// <param name="id">ルーテッドイベント</param>
        /// <param name="pageNo">対象ページ</param>
        /// <param name="isChecked">チェックされているか否か</param>
        public PageSelectedEventArgs(RoutedEvent id, int pageNo, bool isChecked)
            : base(id)
        {
            // Both values are set only here and exposed read-only, so handlers see exactly what
            // the raising control reported.
            this.pageNo = pageNo;
            this.isChecked = isChecked;
        }
        #endregion
    }
}
