/*
 * Carries the data for a routed event that shows or hides the edited mark and seal on one page:
 * the page number and whether to show them. Both values are fixed when the object is built and are
 * exposed only through getters.
 */
using System.Windows;

namespace FaxReply.UI.App_Code {
    /// <summary>
    /// 編集済みマーク、シール表示変更イベント引数クラス
    /// </summary>
    public class UpdateEditedMarkEventArgs : RoutedEventArgs {

        #region フィールド

        /// <summary>
        /// シール、編集済みマークの表示状態
        /// </summary>
        private bool isShow;

        /// <summary>
        /// 対象ページ
        /// </summary>
        private int pageNo;

        #endregion


        #region プロパティ

        /// <summary>
        /// シール、編集済みマークの表示状態を取得
        /// </summary>
        public bool IsShow {
            get {
                return this.isShow;
            }
        }

        /// <summary>
        /// 対象ページを取得
        /// </summary>
        public int PageNo {
            get {
                return this.pageNo;
            }
        }

        #endregion

        #region コンストラクタ


        /// <summary>
        /// シール、編集済みマーク表示変更イベント引数クラスコンストラクタ
        /// </summary>
        /// <param name="id">イベント識別子</param>
        /// <param name="pageNumber">対象ページ</param>
        /// <param name="isShowEditedMark">シール、編集済みマークの表示状態</param>
        public UpdateEditedMarkEventArgs(RoutedEvent id, int pageNumber, bool isShowEditedMark)
            :base(id) {
            // Neither value is checked. Any page number, including zero or a negative one, is
            // passed on as given.
            this.isShow = isShowEditedMark;
            this.pageNo = pageNumber;
        }

        #endregion


    }
}
