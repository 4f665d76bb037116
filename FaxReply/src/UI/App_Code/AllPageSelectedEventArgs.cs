/*
 * Routed event data carrying whether the select-all-pages button is now selected; the flag is
 * fixed at construction and exposed read-only, so every handler along the route sees the same
 * state.
 */
using System.Windows;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// ページ全選択ボタンの選択状態が変わった際のイベントデータ
    /// </summary>
    public class AllPageSelectedEventArgs : RoutedEventArgs
    {
        #region フィールド

        /// <summary>ページ全選択ボタンが選択されているか否か</summary>
        private bool isSelected = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// ページ全選択ボタンが選択されているか否かを取得します。
        /// </summary>
        /// <value>ページ全選択ボタンが選択されている場合はtrue、そうでなければfalse。</value>
        public bool IsSelected
        {
            get { return isSelected; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// publicコンストラクタ
        /// </summary>
        /// <param name="id">ルーテッドイベント</param>
        /// <param name="isSelected">ページ全選択ボタンが選択されているか否か</param>
        public AllPageSelectedEventArgs(RoutedEvent id, bool isSelected)
            : base(id)
        {
            // This is the only assignment, since the property has no setter.
            this.isSelected = isSelected;
        }
        #endregion
    }
}
