/*
 * Shows the thumbnail list and the image of the current page, with the current page and the
 * selection state kept in the database through DBUtility. Start must be called once the document
 * is ready; it enables thumbnail selection, builds the thumbnails, and shows the current page.
 * Each handler writes a thumbnail click or checkbox change to the database. A failed write or a
 * missing image path is not handled here but raised as a bubbling ControlCriticalError event
 * carrying SystemError.
 */
using System.Windows;
using FaxReply.App_Code;
using FaxReply.DataControl;
using FaxReply.UI.App_Code;
using FaxReply.UI.Controls;
using WPFControlLib;

namespace FaxReply.UI
{
    /// <summary>
    /// PageTop.xaml に対する相互作用ロジック (サムネイル一覧と表示中のページ)
    /// </summary>
    public partial class PageTop : PageBase
    {
        #region RoutedEvents

        /// <summary>
        /// コントロールで重大なエラーが発生した際のイベント (WindowMain がクリティカル エラーとして扱う)
        /// </summary>
        public static readonly RoutedEvent ControlCriticalErrorEvent = EventManager.RegisterRoutedEvent(
            "ControlCriticalError", RoutingStrategy.Bubble, typeof(ControlCriticalErrorEventArgsEventHandler), typeof(PageTop));

        #endregion

        #region Constructors

        /// <summary>
        /// 当クラスの初期化
        /// </summary>
        /// <param name="parentWindow">親ウィンドウ</param>
        public PageTop(WindowBase parentWindow)
            : base(parentWindow)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// ページIDを取得
        /// </summary>
        public override PageType GetPageID()
        {
            return PageType.PageTop;
        }

        /// <summary>
        /// 文書の準備ができた後、サムネイル一覧と表示中のページを表示します。
        /// </summary>
        public void Start()
        {
            // Selection is enabled before the thumbnails are built.
            ThumbnailViewArea.ImageSelectPossible(true);
            ThumbnailViewArea.UpdateThumbView();
            ShowCurrentPage();
        }

        /// <summary>
        /// 表示中のページの画像を表示します。
        /// </summary>
        private void ShowCurrentPage()
        {
            string path = DBUtility.GetCurrentViewPageImagePath();
            // A null path means no current page could be found, which is treated as a critical
            // error rather than shown as blank.
            if (path == null)
            {
                RaiseControlCriticalErrorEvent();
                return;
            }

            // The main page image is loaded with the same static helper used for the thumbnail
            // area.
            UC_ThumbnailViewArea.SetImage(Img_CurrentPage, path);
        }

        /// <summary>
        /// コントロールの重大エラー イベントを発生させます。
        /// </summary>
        private void RaiseControlCriticalErrorEvent()
        {
            // The event bubbles, so an ancestor element decides how the critical error is handled.
            RaiseEvent(new ControlCriticalErrorEventArgs(ControlCriticalErrorEvent, CriticalError.ID.SystemError));
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// サムネイルがクリックされた: そのページを表示中にする
        /// </summary>
        private void ThumbnailViewArea_RotateImageSelected(object sender, MenuSelectEventArgs e)
        {
            // ReturnData must hold an int page number; any other value throws InvalidCastException
            // on the cast.
            if (!DBUtility.SetCurrentViewPageNo((int)e.ReturnData))
            {
                RaiseControlCriticalErrorEvent();
                return;
            }

            // The new page is stored before redrawing, so the image and thumbnail info are read
            // from the updated database.
            ShowCurrentPage();
            ThumbnailViewArea.UpdateThumbPageInfo();
            // CanChangePage is set to true only after the new page has been stored and shown.
            ThumbnailViewArea.CanChangePage = true;
        }

        /// <summary>
        /// ページのチェックボックスが変わった: そのページの選択状態を保存する
        /// </summary>
        private void ThumbnailViewArea_PageSelected(object sender, PageSelectedEventArgs e)
        {
            // A failed save raises the critical event; the checkbox itself is not reverted here.
            if (!DBUtility.SetImageSelected(e.PageNo, e.IsChecked))
            {
                RaiseControlCriticalErrorEvent();
            }
        }

        /// <summary>
        /// 全選択のチェックボックスが変わった: 全ページの選択状態を保存する
        /// </summary>
        private void ThumbnailViewArea_AllPageSelected(object sender, AllPageSelectedEventArgs e)
        {
            // Applies to every page at once; a failure is reported the same way as for a single
            // page.
            if (!DBUtility.SetImageSelectedAll(e.IsSelected))
            {
                RaiseControlCriticalErrorEvent();
            }
        }

        #endregion
    }
}
