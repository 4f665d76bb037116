/*
 * Shows a three-slot window onto the enabled fax pages held by DBUtility, loads each slot's
 * thumbnail from its file, and turns user actions on the window into bubbling routed events.
 * UpdateThumbViewWithOtherControls is the hub: the paging buttons, UpdateThumbView and AddMemoPage
 * all compute a one-based top position and pass it in. That method clamps the position, stores the
 * new top page number back in DBUtility, fills each slot's image, number and checkbox, and then
 * refreshes the highlight, the edited marks and the page counters. Clicks and checkbox toggles
 * find a slot's page by offsetting from the stored top page in the enabled list, then raise
 * RotateImageSelected or PageSelected; the select-all box raises AllPageSelected. The
 * CanChangePage flag is shared by the paging buttons and thumbnail clicks, is cleared by a
 * thumbnail click, and is set true again only through its setter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.ComponentModel.Design;

using FaxReply.App_Code;
using FaxReply.UI.App_Code;
using FaxReply.Configuration;
using FaxReply.DataControl;

namespace FaxReply.UI.Controls
{
    /// <summary>
    /// UC_ThumbnailViewArea.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_ThumbnailViewArea : UserControl
    {
        /// <summary>
        /// Number of thumbnail slots. The XAML names carry the suffixes 0 to 2, and several methods
        /// hard-code 2 or fixed slot offsets, so changing this value alone does not add a slot.
        /// </summary>
        private const int _AREA_COUNT = 3;

        /// <summary>
        /// Set only by ImageSelectPossible. While it is false, a thumbnail click still locks page
        /// changing but raises no RotateImageSelected event.
        /// </summary>
        private bool _isImageEnterEvent;

        #region Event

        /// <summary>Routed event ID for the <see cref="RotateImageSelected"/> routed event.</summary>
        public static readonly RoutedEvent RotateImageSelectedEvent = EventManager.RegisterRoutedEvent(
            "RotateImageSelected", RoutingStrategy.Bubble, typeof(MenuSelectEventHandler), typeof(UC_ThumbnailViewArea));

        /// <summary>
        /// <para>Occurs when a user clicks a thumbnail.</para>
        /// </summary>
        public event MenuSelectEventHandler RotateImageSelected
        {
            add { this.AddHandler(RotateImageSelectedEvent, value); }
            remove { this.RemoveHandler(RotateImageSelectedEvent, value); }
        }

        /// <summary>
        /// Values of RotateDirection, a dependency property registered with Appear as its default
        /// so it can be set from XAML or bound.
        /// </summary>
        public enum RotateDirectionKind
        {
            Appear,
            Disappear
        }

        public static readonly DependencyProperty RotateDirectionProperty =
            DependencyProperty.Register(
                "RotateDirection",
                typeof(RotateDirectionKind),
                typeof(UC_ThumbnailViewArea),
                new PropertyMetadata(RotateDirectionKind.Appear));

        public RotateDirectionKind RotateDirection
        {
            get { return (RotateDirectionKind)GetValue(RotateDirectionProperty); }
            set { SetValue(RotateDirectionProperty, value); }
        }

        #endregion

        #region Event

        #region 全ページ選択

        /// <summary>Routed event ID for the <see cref="AllPageSelected"/> routed event.</summary>
        public static readonly RoutedEvent AllPageSelectedEvent = EventManager.RegisterRoutedEvent(
            "AllPageSelected", RoutingStrategy.Bubble, typeof(AllPageSelectedEventHandler), typeof(UC_ThumbnailViewArea));

        /// <summary>
        /// <para>Occurs when a user checks or unchecks the select-all box.</para>
        /// </summary>
        public event AllPageSelectedEventHandler AllPageSelected
        {
            add { this.AddHandler(AllPageSelectedEvent, value); }
            remove { this.RemoveHandler(AllPageSelectedEvent, value); }
        }
        #endregion

        #region ページ選択

        /// <summary>Routed event ID for the <see cref="PageSelected"/> routed event.</summary>
        public static readonly RoutedEvent PageSelectedEvent = EventManager.RegisterRoutedEvent(
            "PageSelected", RoutingStrategy.Bubble, typeof(PageSelectedEventHandler), typeof(UC_ThumbnailViewArea));

        /// <summary>
        /// <para>Occurs when a user selects a page.</para>
        /// </summary>
        public event PageSelectedEventHandler PageSelected
        {
            add { this.AddHandler(PageSelectedEvent, value); }
            remove { this.RemoveHandler(PageSelectedEvent, value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Gate shared by the four paging buttons and by thumbnail clicks. ImageAreaMouseEnter
        /// clears it, and it is restored only through the CanChangePage setter.
        /// </summary>
        private bool canChangePage = true;

        /// <summary>
        /// ページ切り替えが可能かどうか
        /// </summary>
        public bool CanChangePage
        {
            get { return canChangePage; }
            set { canChangePage = value; }
        }

        public UC_ThumbnailViewArea()
        {
            // Checkboxes, page counters, bracket texts and the separator stay hidden until
            // SetImageToImageArea fills a slot and makes them visible, so an empty view shows no
            // stray counters.
            InitializeComponent();
            Cb0.Visibility = System.Windows.Visibility.Hidden;
            Cb1.Visibility = System.Windows.Visibility.Hidden;
            Cb2.Visibility = System.Windows.Visibility.Hidden;
            Txt_Cur_Page.Visibility = Visibility.Hidden;
            Txt_Total_Page.Visibility = Visibility.Hidden;
            Txt_Left_Case.Visibility = Visibility.Hidden;
            Txt_Right_Case.Visibility = Visibility.Hidden;
            
            #region Set Thumbnail Area Property
              setThumbAreaProperty();
            #endregion

            Rect_Page_Separetor.Visibility = Visibility.Hidden;
            // The select-all label comes from the configured wording table rather than from the
            // XAML.
            Cb_All_Select.Content = Configurator.Wording.GetWording(WordingID.TXB_SELECT_ALL);
        }


        #region Set Thumbnail Area Property

        /// <summary>
        /// Thumbnail エリアの初期設定する
        /// </summary>
        private void setThumbAreaProperty()
        {
            for (int i = 0; i < _AREA_COUNT; i++)
            {
                string tagName = "Img" + i;

                object find_element = this.FindName(tagName);
            }
        }

        #endregion

        #region まとめて更新
        /// <summary>
        /// サムネイル下部のページ数、番号表示文字列を更新
        /// </summary>
        public void UpdateThumbView()
        {
            // Counters and highlight are refreshed first, then the slots are rebuilt from the
            // stored top page. GetIndicatedPageIndex is treated as one-based, so subtracting one
            // gives the list position that the rebuild expects.
            UpdateThumbPageInfo();
            UpdateThumbViewWithOtherControls(DBUtility.GetIndicatedPageIndex(DBUtility.GetCurrentThumbnailViewTopPageNo()) - 1 );
        }

        public void UpdateThumbPageInfo()
        {
            UpdateThumbnailTotalPageCountView();
            UpdateThumbnailCurrentPageView();
            UpdateHighlightBorder();
        }

        #endregion

        /// <summary>
        /// Fills slot imgAreaNo with the page whose number is itemListNo. It shows the page's
        /// display number, loads its image from the path stored for that page number, and reveals
        /// the slot's checkbox together with the shared counters and separator.
        /// </summary>
        private void SetImageToImageArea(int imgAreaNo, int itemListNo)
        {
            List<KeyValuePair<int, string>> thumbnailImageList = DBUtility.GetThumbnailList();
            #region イメージグリッドに画像を表示する
            Txt_Total_Page.Visibility = Visibility.Visible;
            Txt_Cur_Page.Visibility = Visibility.Visible;

            Txt_Left_Case.Visibility = Visibility.Visible;
            Txt_Right_Case.Visibility = Visibility.Visible;
            Rect_Page_Separetor.Visibility = Visibility.Visible;

            string tbox_name = "TxbImgNo" + imgAreaNo.ToString();

            System.Windows.Controls.TextBlock txbController = this.FindName(tbox_name) as System.Windows.Controls.TextBlock;
            
            // The label shows the page's display index, not its raw page number.
            txbController.Text = DBUtility.GetIndicatedPageIndex(itemListNo).ToString();
            txbController.Visibility = Visibility.Visible;

            string control_name = "Img" + imgAreaNo.ToString();

            // Find area of image with null
            System.Windows.Controls.Image imgController = this.FindName(control_name) as System.Windows.Controls.Image;

            // Every entry whose key matches is loaded in turn, so with duplicate keys the last
            // path wins. With no match, the Image keeps whatever source it showed before.
            foreach (KeyValuePair<int, string> item in thumbnailImageList)
            {
                if (item.Key == itemListNo)
                {
                    // _input_file_pathのみ設定し、実際のファイルの存在チェック等はSetImage内部で行う
                    string _input_file_path = item.Value;
                    SetImage(imgController, _input_file_path);
                }
            }


            imgController.Visibility = Visibility.Visible;

            #endregion

            #region チェックボックスの表示状態変更
            {
                // Only the checkbox's visibility changes here; its IsChecked state is set by the
                // caller.
                string cbox_name = "Cb" + imgAreaNo.ToString();
                System.Windows.Controls.CheckBox chkController = this.FindName(cbox_name) as System.Windows.Controls.CheckBox;
                chkController.Visibility = Visibility.Visible;
            }
            #endregion
        }

        /// <summary>
        /// サムネイルクリック後の回転側へ遷移
        /// </summary>
        private void RaiseRotateImageSelectedEvent(Object returnData)
        {
            // The page number is passed boxed as the event payload, so handlers must unbox it as
            // an int.
            MenuSelectEventArgs newEventArgs = new MenuSelectEventArgs(UC_ThumbnailViewArea.RotateImageSelectedEvent, returnData);
            RaiseEvent(newEventArgs);
        }

        // メモ以外をクリックしたら
        private void ImageAreaMouseEnter(int imageNo)
        {
            // 表示中のページのときは無視
            if (imageNo != DBUtility.GetCurrentViewPageNo())
            {
                // Any page other than the one being viewed is refused while page changing is
                // locked.
                if (!this.CanChangePage)
                {
                    return;
                }

                // The lock is taken before _isImageEnterEvent is checked. A click while selection
                // is disabled therefore still blocks later clicks and paging until a caller sets
                // CanChangePage back to true.
                this.CanChangePage = false;
                if (this._isImageEnterEvent == true)
                {
                    RaiseRotateImageSelectedEvent(imageNo);
                }
            }
        }

        /// <summary>
        /// Turns the raising of RotateImageSelected from thumbnail clicks on or off. It does not
        /// affect the checkboxes or the paging buttons.
        /// </summary>
        public void ImageSelectPossible(bool isSelectPossible)
        {
            this._isImageEnterEvent = isSelectPossible;
        }

        /// <summary>
        /// Sets the image.
        /// </summary>
        /// <param name="target">サムネイル画像を表示するコントロールです。</param>
        /// <param name="path">ファイルパスを指定します。</param>
        public static void SetImage(System.Windows.Controls.Image target, string path)
        {
            // The file is read in full before the old source is released. A missing or unreadable
            // file throws from FileStream here and leaves the slot showing its previous image.
            var bitmap = GetBitmapImage(path);

            // ImageSourceに設定するBtteapImageにStreamSourceが残っている場合はSourceを入れ替えてもStreamSourceがCloseされないため、先にCloseを行う
            DisposeImage(target.Source as BitmapImage);

            // Sourceに設定しているのあるBitmapImageがメモリリークの原因となるので、OutOfMemoryException防止も兼ねて、直前に破棄を行う
            target.Source = null;
            // GCを強制的に呼び出して、確実にメモリを解放する
            System.GC.Collect();
            if (bitmap != null)
            {
                target.Source = bitmap;
            }
        }

        /// <summary>
        /// Closes and disposes the memory stream behind a BitmapImage and returns true. It returns
        /// false when the image is null or has no stream source.
        /// </summary>
        public static bool DisposeImage(BitmapImage target)
        {
            bool retval = false;

            if (target != null && target.StreamSource != null)
            {
                target.StreamSource.Close();
                target.StreamSource.Dispose();
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// Wraps the whole file's bytes in a MemoryStream and decodes them between BeginInit and
        /// EndInit. The stream stays attached as StreamSource, which is what DisposeImage closes
        /// when the slot is reused.
        /// </summary>
        public static BitmapImage GetBitmapImage(string filePath)
        {
            MemoryStream stream = new MemoryStream(GetFileBytes(filePath));
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            try
            {
                image.StreamSource = stream;
            }
            catch { }
            finally
            {
                // EndInit runs in finally, so initialization is always closed even if assigning
                // StreamSource threw and the empty catch swallowed it.
                image.EndInit();
            }

            return image;
        }

        // バイト配列へと変換する
        public static byte[] GetFileBytes(string filePath)
        {
            byte[] buffer = null;

            // Opens the file read-only. FileStream throws if the path is missing, and the
            // exception propagates up through SetImage to its caller.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized to the file length, so a single Read call is expected to
                // fill it.
                buffer = new byte[fileStream.Length];

                fileStream.Seek(0, SeekOrigin.Begin);
                fileStream.Read(buffer, 0, (int)fileStream.Length);
            }

            return buffer;
        }

        /// <summary>
        /// The "a" buttons step the window by one page and the "b" buttons by five. All four do
        /// nothing while CanChangePage is false.
        /// </summary>
        private void Btn_Previous_a_Click(object sender, RoutedEventArgs e)
        {
            if (CanChangePage)
            {
                FeedBackThumbnailView(1);
            }
        }

        private void Btn_Previous_b_Click(object sender, RoutedEventArgs e)
        {
            if (CanChangePage)
            {
                FeedBackThumbnailView(5);
            }
        }

        private void Btn_follow_a_Click(object sender, RoutedEventArgs e)
        {
            if (CanChangePage)
            {
                FeedForwardThumbnailView(1);
            }
        }

        private void Btn_follow_b_Click(object sender, RoutedEventArgs e)
        {
            if (CanChangePage)
            {
                FeedForwardThumbnailView(5);
            }
        }

        /// <summary>
        /// Moves the window back by delta enabled pages. With three or fewer enabled pages there is
        /// nothing to scroll, so it returns without redrawing.
        /// </summary>
        public void FeedBackThumbnailView(int delta)
        {
            //人みて働かない問題対応

            if (DBUtility.GetEnablePageCount() <= _AREA_COUNT)
            {
                return;
            }

            //表示上の次画像は、現在表示中のページから1ページ先
            int noCheckedPageIndex = DBUtility.GetIndicatedPageIndex(DBUtility.GetCurrentThumbnailViewTopPageNo()) - delta - 1;
            // For example, a top at display index 7 with delta 5 gives 7 - 5 - 1 = 1, so position
            // 1 becomes the new top. A negative result is clamped to 0 by the rebuild.
            UpdateThumbViewWithOtherControls(noCheckedPageIndex);
        }

        public void FeedForwardThumbnailView(int delta)
        {
            //人みて働かない問題対応

            if (DBUtility.GetEnablePageCount() <= _AREA_COUNT)
            {
                return;
            }

            //表示上の次画像は、現在表示中のページから1ページ先
            int noCheckedPageIndex = DBUtility.GetIndicatedPageIndex(DBUtility.GetCurrentThumbnailViewTopPageNo()) + delta - 1;

            // For example, a top at display index 6 with delta 5 gives position 10. In a ten-page
            // list the rebuild clamps that to 7, so the last three pages fill the slots.
            UpdateThumbViewWithOtherControls(noCheckedPageIndex);
        }

        // サムネイル右側スクロールバー操作時のイベント
        private void UpdateThumbViewWithOtherControls(int noCheckedPageIndex)
        {
            List<int> pageNoList = DBUtility.GetEnablePageNoList();

            // pageIndex : ThumbnailPageScrollDeltaで動いたときの最大値
            // pageNo    : 現実表示されている画像を指す

            int pageIndex = noCheckedPageIndex;
            // 選択できるページが3つ未満のときは、左側スクロールバーを非表示
            if (pageNoList.Count <= _AREA_COUNT)
            {
                // With three or fewer enabled pages, the window always starts at the first page
                // and the paging buttons are hidden because every page already fits.
                pageIndex = 0;
                Btn_follow_a.Visibility = Visibility.Hidden;
                Btn_follow_b.Visibility = Visibility.Hidden;
                Btn_Previous_a.Visibility = Visibility.Hidden;
                Btn_Previous_b.Visibility = Visibility.Hidden;
            }
            else
            {
                Btn_follow_a.Visibility = Visibility.Visible;
                Btn_follow_b.Visibility = Visibility.Visible;
                Btn_Previous_a.Visibility = Visibility.Visible;
                Btn_Previous_b.Visibility = Visibility.Visible;

                //画像が3枚未満のところまでになるのを防ぐ
                //残りページ数0(3 => 選択可能なページ番号0,1,2
                if (pageNoList.Count - (pageIndex + 1) <= (_AREA_COUNT - 1))
                {
                    // Any position within the last three entries, or beyond them, is pulled back
                    // so that all three slots are filled. With Count 10, positions 7 to 9 and
                    // higher all become 7.
                    pageIndex = pageNoList.Count - _AREA_COUNT;
                }

                //範囲をオーバーしないように
                if (pageIndex < 0)
                {
                    // A negative position, from paging back past the start, snaps to the first
                    // page.
                    pageIndex = 0;
                }

                //画像が3枚未満のところまでになるのを防ぐ
                //残りページ数0(3) => 選択可能なページ番号0,1,2
                if (pageIndex > (pageNoList.Count - 1))
                {
                    pageIndex = (pageNoList.Count - 1) - (_AREA_COUNT - 1);
                }
            }

            // ElementAt throws if the enabled list is empty, so at least one enabled page is
            // required here.
            int pageNo = pageNoList.ElementAt(pageIndex);
            // If the chosen page is reported as not enabled, the redraw stops before the stored
            // top page changes, so the view and DBUtility keep their previous state.
            if (!DBUtility.IsIndicatedPageEnable(pageNo)) return;

            // The click and checkbox handlers later offset from this stored top page number to
            // find the page in each slot.
            DBUtility.SetCurrentThumbnailViewTopPageNo(pageNo);//サムネイルの一番最初が指すpageIndexを更新

            //一番上のものは必ず存在する画像
            SetImageToImageArea(0,pageNo);
            // Slot 0 is always filled, because the clamped position points at an existing page.
            if (Cb0.Visibility != System.Windows.Visibility.Visible)
            {
                this.Cb0.Visibility = System.Windows.Visibility.Visible;
            }

            // Setting IsChecked below raises the Checked or Unchecked handler whenever the value
            // changes. A redraw can therefore itself raise PageSelected for pages whose box state
            // differs from the slot's previous content.
            List<int> selected_list = DBUtility.GetSelectedPageNoList();
            if (selected_list.Contains(pageNo))
            {
                this.Cb0.IsChecked = true;
            }
            else
            {
                this.Cb0.IsChecked = false;
            }

            //表示が現在のページならハイライト
            {
                // Each slot is explicitly highlighted or unhighlighted, so a border left from the
                // previous window position is cleared.
                if (pageNo == DBUtility.GetCurrentViewPageNo())
                {
                    HighlightingCurrentImage(0);
                }
                else
                {
                    UnhighlightingCurrentImageBorder(0);
                }
            }

            //これの次も存在するならば
            if (pageIndex + 1 <= pageNoList.Count - 1)
            {
                // Slot 1 is filled only when an enabled page follows the top page. Otherwise its
                // canvas, checkbox and number are hidden.
                SetImageToImageArea(1, pageNoList.ElementAt(pageIndex + 1));
                this.CnvsImg1.Visibility = System.Windows.Visibility.Visible;
                this.Cb1.Visibility = System.Windows.Visibility.Visible;
                this.TxbImgNo1.Visibility = System.Windows.Visibility.Visible;

                int cbChkPageNo = pageNoList.ElementAt(pageIndex + 1);

                if (selected_list.Contains(cbChkPageNo))
                {
                    this.Cb1.IsChecked = true;
                }
                else
                {
                    this.Cb1.IsChecked = false; 
                }

                //表示が現在のページならハイライト
                if (cbChkPageNo == DBUtility.GetCurrentViewPageNo())
                {
                    HighlightingCurrentImage(1);
                }
                else
                {
                    UnhighlightingCurrentImageBorder(1);
                }
            }
            else
            {
                this.CnvsImg1.Visibility = System.Windows.Visibility.Hidden;
                this.Cb1.Visibility = System.Windows.Visibility.Hidden;
                this.TxbImgNo1.Visibility = System.Windows.Visibility.Hidden;
            }

            //さらにこれの次も存在するならば
            if (pageIndex + 2 <= pageNoList.Count - 1)
            {

                // Works like slot 1, but for the page two positions after the top.
                SetImageToImageArea(2, pageNoList.ElementAt(pageIndex + 2));
                this.CnvsImg2.Visibility = System.Windows.Visibility.Visible;
                this.Cb2.Visibility = System.Windows.Visibility.Visible;
                this.TxbImgNo2.Visibility = System.Windows.Visibility.Visible;

                int cbChkPageNo = pageNoList.ElementAt(pageIndex + 2);
                if (selected_list.Contains(cbChkPageNo))
                {
                    this.Cb2.IsChecked = true;
                }
                else
                {

                    this.Cb2.IsChecked = false;
                }



                //表示が現在のページならハイライト
                if (cbChkPageNo == DBUtility.GetCurrentViewPageNo())
                {
                    HighlightingCurrentImage(2);
                }
                else
                {
                    UnhighlightingCurrentImageBorder(2);
                }
            }
            else
            {
                this.CnvsImg2.Visibility = System.Windows.Visibility.Hidden;
                this.Cb2.Visibility = System.Windows.Visibility.Hidden;
                this.TxbImgNo2.Visibility = System.Windows.Visibility.Hidden;
            }

            // Edited marks and counters are refreshed last because both read the top page number
            // stored above.
            UpdateEditedMarkView();
            UpdateThumbPageInfo();
        }

        void Img0_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Slot 0 always shows the stored top page, so that number is used directly.
            ImageAreaMouseEnter(DBUtility.GetCurrentThumbnailViewTopPageNo());
        }
        void Img1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            List<int> pageNoList = DBUtility.GetEnablePageNoList();
            int pageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
            // The slot's page is found by position in the enabled list, one after the top. This
            // relies on the slot being visible, since a slot past the end of the list would make
            // ElementAt throw.
            int secondPageNo = pageNoList.ElementAt(pageNoList.IndexOf(pageNo) + 1);

            ImageAreaMouseEnter(secondPageNo);
        }
        void Img2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            List<int> pageNoList = DBUtility.GetEnablePageNoList();
            int pageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();

            // Two positions after the top, matching what the redraw placed in slot 2.
            int thirdPageNo = pageNoList.ElementAt(pageNoList.IndexOf(pageNo) + 2);

            ImageAreaMouseEnter(thirdPageNo);
        }

        /// <summary>
        /// Clears the yellow frame and hides the _Select overlay for one slot; indexes outside 0 to
        /// 2 are ignored. The border thickness set by highlighting is left unchanged.
        /// </summary>
        private void UnhighlightingCurrentImageBorder(int unhighlight_index)
        {
            string canvas_control_name = "";
            if (unhighlight_index >= 0 && unhighlight_index <= 2)
            {
                canvas_control_name = "CnvsImg" + unhighlight_index.ToString();
                Canvas thumbArea = this.FindName(canvas_control_name) as Canvas;

                Border find = thumbArea.FindName("Border_CnvsImg" + unhighlight_index.ToString()) as Border;
                if (find.BorderBrush != null)
                {
                    find.BorderBrush = null;
                }

                //Select用のBorderを非表示
                Border findSelect = thumbArea.FindName("Border_CnvsImg" + unhighlight_index.ToString() + "_Select") as Border;
                findSelect.Visibility = Visibility.Hidden;
            }

        }
        /// <summary>
        /// Marks one slot as the page being viewed, with a 2-pixel yellow frame and the _Select
        /// overlay; indexes outside 0 to 2 are ignored. Both named borders are looked up through
        /// the slot's canvas.
        /// </summary>
        public void HighlightingCurrentImage(int highlight_index)
        {
            if (highlight_index >= 0 && highlight_index <= 2)
            {

                string canvas_control_name = "CnvsImg" + highlight_index.ToString();
                Canvas thumbArea = this.FindName(canvas_control_name) as Canvas;

                Border find = thumbArea.FindName("Border_CnvsImg" + highlight_index.ToString()) as Border;
                find.BorderBrush = System.Windows.Media.Brushes.Yellow;
                find.BorderThickness = new System.Windows.Thickness(2, 2, 2, 2);

                //Select用のBorderを表示 
                Border findSelect = thumbArea.FindName("Border_CnvsImg" + highlight_index.ToString() + "_Select") as Border;
                findSelect.Visibility = Visibility.Visible;
            }

        }

        private void SetTotalPageString(int total_page)
        {
            Txt_Total_Page.Text = (total_page).ToString();
        }

        private void SetPreviewPageString(int preview_page)
        {
            Txt_Cur_Page.Text = (preview_page).ToString();
        }

        private void UpdateThumbnailTotalPageCountView()
        {
            // The total shows the count of enabled pages, not of all pages.
            SetTotalPageString(DBUtility.GetEnablePageCount());
        }

        private void UpdateThumbnailCurrentPageView()
        {
            // The current label shows the display index of the viewed page, so it matches the
            // numbers under the thumbnails.
            SetPreviewPageString(DBUtility.GetIndicatedPageIndex(DBUtility.GetCurrentViewPageNo()));
        }

        #region 一括チェック関連

        /// <summary>
        /// Unchecking runs Cb_All_Select_Unchecked only if the box was checked; that raises
        /// AllPageSelected(false) and unchecks the visible slots. If the box is already unchecked,
        /// nothing is raised.
        /// </summary>
        public void AllImageUnselected()
        {
            //全Unselectを通知することにする
            Cb_All_Select.IsChecked = false;
        }

        private void Cb_All_Select_Checked(object sender, RoutedEventArgs e)
        {
            // The bulk event is raised before the slot boxes change, so handlers see it ahead of
            // the per-page PageSelected events that those box changes raise.
            AllPageSelectedEventArgs newEventArgs = new AllPageSelectedEventArgs(UC_ThumbnailViewArea.AllPageSelectedEvent, true);
            RaiseEvent(newEventArgs);
            ChangeCheckBoxStateAll(true);
        }

        private void Cb_All_Select_Unchecked(object sender, RoutedEventArgs e)
        {
            AllPageSelectedEventArgs newEventArgs = new AllPageSelectedEventArgs(UC_ThumbnailViewArea.AllPageSelectedEvent, false);
            RaiseEvent(newEventArgs);

            ChangeCheckBoxStateAll(false);
        }

        /// <summary>
        /// Only slots that can hold a page are touched: Cb1 needs at least two enabled pages and
        /// Cb2 at least three. Each change fires that box's Checked or Unchecked handler, so one
        /// PageSelected event follows for each box that changes.
        /// </summary>
        private void ChangeCheckBoxStateAll(bool is_checked)
        {
            int enablePageCount = DBUtility.GetEnablePageCount();

            Cb0.IsChecked = is_checked;
            if (enablePageCount > 1)
            {
                Cb1.IsChecked = is_checked;
            }
            if (enablePageCount > 2)
            {
                Cb2.IsChecked = is_checked;
            }
        }

        /// <summary>
        /// Returns true only when all three boxes are exactly false. An indeterminate (null) box
        /// does not count as unchecked.
        /// </summary>
        private bool CheckAllCheckBoxUnchecked()
        {
            if (this.Cb0.IsChecked == false)
            {
                if (this.Cb1.IsChecked == false)
                {
                    if (this.Cb2.IsChecked == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void Cb0_Checked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                // Slot 0's page is the stored top page, so no list lookup is needed.
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                RaisePageSelectedEvent(currentTopPageNo, true);
            }
            #endregion
        }

        private void Cb0_Unchecked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                RaisePageSelectedEvent(currentTopPageNo, false);
            }
            #endregion
        }

        private void Cb1_Checked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                List<int> pageNoList = DBUtility.GetEnablePageNoList();
                // If the stored top page is not in the enabled list, IndexOf gives -1 and the
                // first enabled page is reported.
                int indexOfCurrentPage = pageNoList.IndexOf(currentTopPageNo);
                RaisePageSelectedEvent(pageNoList.ElementAt(indexOfCurrentPage + 1), true);
            }
            #endregion
        }

        private void Cb1_Unchecked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                List<int> pageNoList = DBUtility.GetEnablePageNoList();
                int indexOfCurrentPage = pageNoList.IndexOf(currentTopPageNo);
                RaisePageSelectedEvent(pageNoList.ElementAt(indexOfCurrentPage + 1), false);
            }
            #endregion
        }

        private void Cb2_Checked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                List<int> pageNoList = DBUtility.GetEnablePageNoList();
                int indexOfCurrentPage = pageNoList.IndexOf(currentTopPageNo);
                // Slot 2 maps to two positions after the top. If the top page is missing from the
                // list, IndexOf gives -1 and position 1 is used.
                RaisePageSelectedEvent(pageNoList.ElementAt(indexOfCurrentPage + 2), true);
            }
            #endregion
        }

        private void Cb2_Unchecked(object sender, RoutedEventArgs e)
        {
            #region イベント登録
            {
                int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();
                List<int> pageNoList = DBUtility.GetEnablePageNoList();
                int indexOfCurrentPage = pageNoList.IndexOf(currentTopPageNo);
                RaisePageSelectedEvent(pageNoList.ElementAt(indexOfCurrentPage + 2), false);
            }
            #endregion
        }

        private void RaisePageSelectedEvent(int pageNo, bool isChecked)
        {
            // Carries the page number and the new check state as a bubbling routed event to the
            // ancestors of this control.
            PageSelectedEventArgs newEventArgs = new PageSelectedEventArgs(UC_ThumbnailViewArea.PageSelectedEvent, pageNo, isChecked);
            RaiseEvent(newEventArgs);
        }

        #endregion

        #region 編集済みマーク表示関連
        /// <summary>
        /// 表示中のサムネイルの編集済みマークの表示状態を更新する
        /// </summary>
        public void UpdateEditedMarkView()
        {
            //一旦すべてを非表示にしてから表示状態を更新する ※漏れがあるため 
            for (int i = 0; i <= 2; i++)
            {
                string sControlName = "ImgEdit" + i.ToString();

                System.Windows.Controls.Image imgEditController = this.FindName(sControlName) as System.Windows.Controls.Image;

                imgEditController.Visibility = Visibility.Hidden;
            }

            int currentTopPageNo = DBUtility.GetCurrentThumbnailViewTopPageNo();

            List<KeyValuePair<int, bool>> imageEditedState = DBUtility.GetImageEditedStateWithPageNo();

            #region サムネイルの並びによらずにちゃんと動くように書き換える
            //最終ページのより+1のpageNoまで存在するように
            int index = DBUtility.GetIndicatedPageIndex(currentTopPageNo) - 1;
            // Position i in the edited-state list is treated as display order, and index (the
            // zero-based position of the top page) turns i into a slot. For example, a top at
            // display index 4 gives index 3, so an edited entry at i = 5 lights ImgEdit2.
            for (int i = 0; i < imageEditedState.Count; i++)
            {
                if (imageEditedState.ElementAt(i).Value == true)
                {
                    // An entry must be edited, have a page number not below the top page, and land
                    // in slots 0 to 2. Entries before or after the window are skipped.
                    if ((imageEditedState.ElementAt(i).Key >= currentTopPageNo && i - index < _AREA_COUNT && i - index >= 0))//サムネイルに表示されるc編集中ページが0ページ目となるようIndexをもとめる
                    {
                        string elementName = "ImgEdit" + (i - index).ToString();

                        System.Windows.Controls.Image imgEditController = this.FindName(elementName) as System.Windows.Controls.Image;

                        imgEditController.Visibility = Visibility.Visible;
                    }
                }
            }
            #endregion
        }
        #endregion

        public void AddMemoPage(int image_index, string imagePath, string itemMessage, object retData)
        {
            // Re-renders the window from the current top position. The redraw already refreshes
            // the counters, so the total written next is the same enabled-page count.
            UpdateThumbViewWithOtherControls(DBUtility.GetIndicatedPageIndex(DBUtility.GetCurrentThumbnailViewTopPageNo()) - 1);
            SetTotalPageString(DBUtility.GetEnablePageCount());
        }

        // 削除後に表示トップにするページNoを決める
        public int GetNextThumbnailTop(int display_page_after_delete_page)
        {
            // Chooses which page should head the window after a deletion, given the page that will
            // be shown next.
            List<int> pageNoList = DBUtility.GetEnablePageNoList();

            if (pageNoList.Count <= _AREA_COUNT)
            {
                // With three or fewer pages everything fits, so the first page heads the window.
                // The list must not be empty.
                return pageNoList[0];
            }

            if (display_page_after_delete_page == pageNoList[0])
            {
                return pageNoList[0];
            }
            else if (display_page_after_delete_page == pageNoList[pageNoList.Count - 1])
            {
                // The last page puts the final three pages in view; for the pages 1, 2, 4, 5, 7
                // that means page 4 heads the window.
                return pageNoList[pageNoList.Count - _AREA_COUNT];
            }

            // Otherwise the page just before it heads the window, so the shown page lands in slot
            // 1. With pages 1, 2, 4, 5, 7 and page 5, position 3 minus 1 gives page 4. The page
            // must be in the list, because an IndexOf of -1 would index position -2 and throw.
            return pageNoList[(pageNoList.IndexOf(display_page_after_delete_page) - 1)];
        }

        /// <summary>
        /// Moves the yellow frame to the slot that shows the viewed page, without rebuilding the
        /// slots.
        /// </summary>
        public void UpdateHighlightBorder()
        {
            List<int> pageNoList = DBUtility.GetEnablePageNoList();
            int top = DBUtility.GetCurrentThumbnailViewTopPageNo();
            int indexTop = DBUtility.GetIndicatedPageIndex(top);

            int currentPageNo = DBUtility.GetCurrentViewPageNo();
            int indexCurrentPageNo = DBUtility.GetIndicatedPageIndex(currentPageNo);

            //リストが少ない場合は左側のリストは存在しない
            if (pageNoList.Count >= _AREA_COUNT + 1)
            {
                // With more than three pages, it returns without touching any border when the
                // viewed page lies before or after the window, so frames from the previous drawing
                // stay as they were. This first check compares raw page numbers, while the next
                // one compares display indexes.
                if (currentPageNo < top)//リストになる範囲項目より後
                {
                    return;//前ではない
                }

                if ((indexTop + (_AREA_COUNT - 1)) < indexCurrentPageNo)//リストに含まれる範囲にも含まれなければ
                {
                    return;
                }
            }

            // The slot is the difference of display indexes: a top at 4 and a viewed page at 5
            // highlights slot 1 and clears the others. With three or fewer pages, a viewed page
            // outside the range clears all three.
            for (int i = 0; i < _AREA_COUNT; i++)
            {
                if (i == (indexCurrentPageNo - indexTop))
                {
                    this.HighlightingCurrentImage(i);
                }
                else
                {
                    this.UnhighlightingCurrentImageBorder(i);
                }
            }
        }
    }
}
