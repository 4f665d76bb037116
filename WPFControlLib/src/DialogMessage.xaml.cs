/*
 * A message dialog window that shows a title, body text and optional debug text, with one of four
 * button layouts and an icon and title color chosen by severity. The constructor clears every
 * text, the image and all four buttons. The OnBeforeShow override then fills the texts, decides
 * whether the debug text shows, and calls SetDialogButtons and SetDialogResource to lay out the
 * buttons and pick the icon and title brush. A click on a button records the matching DialogEffect
 * and closes the window. While the dialog is open, Ctrl+Shift+C copies its contents to the
 * clipboard in a dashed-line layout, and Alt+F4 is marked handled in the key preview.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using CommonLib;

namespace WPFControlLib
{
    /// <summary>
    /// 処理通知や確認メッセージをﾕｰｻﾞに通知するダイアログ
    /// </summary>
    public partial class DialogMessage : DialogBase
    {
        #region 必要なリソース文字列
        /// <summary>
        /// エラー画像のリソースキー
        /// </summary>
        private const string _RESKEY_MSGDLG_ERROR_IMG = "pack://application:,,,/WPFControlLib;component/App_Data/{0}/Resources/err.png";
        /// <summary>
        /// 警告画像のリソースキー
        /// </summary>
        private const string _RESKEY_MSGDLG_WARNING_IMG = "pack://application:,,,/WPFControlLib;component/App_Data/{0}/Resources/caution.png";
        /// <summary>
        /// 情報画像のリソースキー
        /// </summary>
        private const string _RESKEY_MSGDLG_INFO_IMG = "pack://application:,,,/WPFControlLib;component/App_Data/{0}/Resources/information.png";
        /// <summary>
        /// 背景色ブラシのﾘｿｰｽｷｰ（なし用）
        /// </summary>
        private const string _RESKEY_MSGDLG_BRUSH_NONE = "TextBoxBrush_DlgTitleNone";
        /// <summary>
        /// 背景色ブラシのﾘｿｰｽｷｰ（情報用）
        /// </summary>
        private const string _RESKEY_MSGDLG_BRUSH_INFO = "TextBoxBrush_DlgTitleInfo";
        /// <summary>
        /// 背景色ブラシのﾘｿｰｽｷｰ（警告用）
        /// </summary>
        private const string _RESKEY_MSGDLG_BRUSH_WARNING = "TextBoxBrush_DlgTitleWarning";
        /// <summary>
        /// 背景色ブラシのﾘｿｰｽｷｰ（エラー用）
        /// </summary>
        private const string _RESKEY_MSGDLG_BRUSH_ERROR = "TextBoxBrush_DlgTitleError";

        /// <summary>
        /// 全体ｺﾋﾟｰ時のﾀｲﾄﾙ名ﾘｿｰｽｷｰ
        /// </summary>
        private const string _RESKEY_MSGDLG_ALLCPY_TITLE = "DialogMessageString_AllCopyTitle";
        /// <summary>
        /// 全体ｺﾋﾟｰ時の本文名ﾘｿｰｽｷｰ
        /// </summary>
        private const string _RESKEY_MSGDLG_ALLCPY_BODY = "DialogMessageString_AllCopyBody";
        /// <summary>
        /// 全体ｺﾋﾟｰ時のﾃﾞﾊﾞｯｸ名ﾘｿｰｽｷｰ
        /// </summary>
        private const string _RESKEY_MSGDLG_ALLCPY_DEBUG = "DialogMessageString_AllCopyDebug";
        #endregion

        #region 列挙型
        /// <summary>
        /// 表示する詳細区分
        /// </summary>
        public enum ShowDetail
        {
            /// <summary>
            /// 製品版
            /// </summary>
            Release,
            /// <summary>
            /// 開発版
            /// </summary>
            Debug
        }
        #endregion

        #region ﾌﾟﾛﾊﾟﾃｨ
        /// <summary>
        /// デフォルトの表示内容フラグ
        /// </summary>
        /// <remarks>
        /// Release = 製品版とてして表示する
        /// Debug   = 開発版とてして表示する
        /// </remarks>
        public ShowDetail DefaultShowDetail { set; get; }
        #endregion

        #region ｺﾝｽﾄﾗｸﾀ&ﾃﾞｽﾄﾗｸﾀ

        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        public DialogMessage()
        {
            // InitializeComponent must run first, because the named elements such as ImageDialog,
            // TxtTitle and the buttons are only set once the XAML has been loaded; touching them
            // earlier would throw a NullReferenceException.
            InitializeComponent();

            //本文ぶん描画する
            this.ImageDialog.Source = null;
            this.TxtTitle.Text = "";
            this.TxtBody.Text = "";
            this.TxtDebug.Text = "";
            // Every button starts hidden, and only SetDialogButtons makes any of them visible; a
            // DialogButton value that it does not handle leaves all four hidden.
            this.BtnOk.Visibility = System.Windows.Visibility.Hidden;
            this.BtnYes.Visibility = System.Windows.Visibility.Hidden;
            this.BtnNo.Visibility = System.Windows.Visibility.Hidden;
            this.BtnCancel.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion

        #region ｲﾍﾞﾝﾄ

        /// <summary>
        /// ﾒｯｾｰｼﾞﾁｪｯｸﾎﾞﾀﾝのｸﾘｯｸ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridMessageButtons_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves all four buttons: e.OriginalSource is compared with each button,
            // and the matching DialogEffect is stored before the window closes. If the source is
            // none of the four, DlgEffect keeps its previous value, but Close still runs.
            if (e.OriginalSource.Equals(this.BtnOk))
            {
                this.DlgEffect = DialogEffect.OK;
            }
            else if (e.OriginalSource.Equals(this.BtnYes))
            {
                this.DlgEffect = DialogEffect.Yes;
            }
            else if (e.OriginalSource.Equals(this.BtnNo))
            {
                this.DlgEffect = DialogEffect.No;
            }
            else if (e.OriginalSource.Equals(this.BtnCancel))
            {
                this.DlgEffect = DialogEffect.Cancel;
            }
            //Dialogを閉じる
            this.Close();
        }

        #endregion

        #region ﾌｧﾝｸｼｮﾝ群

        #region ﾀﾞｲｱﾛｸﾞﾎﾞﾀﾝ設定

        /// <summary>
        /// ﾀﾞｲｱﾛｸﾞの配置するボタンを設定する。
        /// </summary>
        /// <param name="button"></param>
        private void SetDialogButtons(DialogButton button)
        {
            // Each case sets all four Visibility values, so a layout never carries over buttons
            // from an earlier call. The rightmost visible button is always right-aligned. Default
            // focus goes to the cancelling choice (Cancel or No) when the layout has one, and to
            // OK only in the OK-only layout.
            switch (button)
            {
                case DialogButton.OK:
                    //[OK]を配置する
                    BtnOk.Visibility = Visibility.Visible;
                    BtnYes.Visibility = Visibility.Hidden;
                    BtnNo.Visibility = Visibility.Hidden;
                    BtnCancel.Visibility = Visibility.Hidden;
                    //右寄せ
                    BtnOk.HorizontalAlignment = HorizontalAlignment.Right;
                    // Focusable is checked before Focus is called. A button marked non-focusable
                    // is therefore left without focus, and no other button takes its place.
                    if ( BtnOk.Focusable )
                    {
                        //OKﾎﾞﾀﾝにﾌｫｰｶｽを移す
                        BtnOk.Focus();
                    }
                    break;
                case DialogButton.OKCancel:
                    //[OK]、[ｷｬﾝｾﾙ]を配置する
                    BtnOk.Visibility = Visibility.Visible;
                    BtnYes.Visibility = Visibility.Hidden;
                    BtnNo.Visibility = Visibility.Hidden;
                    BtnCancel.Visibility = Visibility.Visible;
                    BtnOk.HorizontalAlignment = HorizontalAlignment.Center;
                    BtnCancel.HorizontalAlignment = HorizontalAlignment.Right;
                    if ( BtnCancel.Focusable )
                    {
                        //キャンセルボタンにフォーカスを移す
                        BtnCancel.Focus();
                    }
                    break;
                case DialogButton.YesNo:
                    //[はい]、[いいえ]を配置する
                    BtnOk.Visibility = Visibility.Hidden;
                    BtnYes.Visibility = Visibility.Visible;
                    BtnNo.Visibility = Visibility.Visible;
                    BtnCancel.Visibility = Visibility.Hidden;
                    BtnYes.HorizontalAlignment = HorizontalAlignment.Center;
                    BtnNo.HorizontalAlignment = HorizontalAlignment.Right;
                    if ( BtnNo.Focusable )
                    {
                        //いいえボタンにフォーカスを移す
                        BtnNo.Focus();
                    }
                    break;
                case DialogButton.YesNoCancel:
                    //[はい]、[いいえ]、[キャンセル]を配置する
                    BtnOk.Visibility = Visibility.Hidden;
                    BtnYes.Visibility = Visibility.Visible;
                    BtnNo.Visibility = Visibility.Visible;
                    BtnCancel.Visibility = Visibility.Visible;
                    // With three buttons, Yes, No and Cancel each take one of the left, center and
                    // right alignments.
                    BtnYes.HorizontalAlignment = HorizontalAlignment.Left;
                    BtnNo.HorizontalAlignment = HorizontalAlignment.Center;
                    BtnCancel.HorizontalAlignment = HorizontalAlignment.Right;
                    if ( BtnCancel.Focusable )
                    {
                        //キャンセルにフォーカスを移す
                        this.BtnCancel.Focus();
                    }
                    break;
            }
        }
        #endregion

        #region ﾀﾞｲｱﾛｸﾞのﾘｿｰｽ設定
        /// <summary>
        /// ﾀﾞｲｱﾛｸﾞリソースを設定
        /// </summary>
        /// <param name="image"></param>
        private void SetDialogResource(DialogImage image)
        {
            // Without a ResourceDictionary the whole method is skipped. The image, its visibility,
            // and the title's background and alignment then keep their earlier values; for a fresh
            // dialog that is the null image set by the constructor.
            if (this.ResourceDictionary != null)
            {
                //描画する
                string imgStrKey = null;
                StreamResourceInfo imgStream;
                // Only the None case leaves imgStrKey null. It collapses the image so that it
                // takes no space and centers the title, while the three icon cases show the image
                // and right-align the title. The `as Brush` cast gives null when the entry is not
                // a Brush.
                switch (image)
                {
                    case DialogImage.None:
                        this.ImageDialog.Source = null;
                        this.TxtTitle.Background = this.ResourceDictionary[_RESKEY_MSGDLG_BRUSH_NONE] as Brush;
                        this.ImageDialog.Visibility = Visibility.Collapsed;
                        this.TxtTitle.HorizontalAlignment = HorizontalAlignment.Center;
                        break;
                    case DialogImage.Information:
                        // The {0} in the pack URI is filled with ResourceLanguage. For a
                        // ResourceLanguage of "ja", the information icon is read from
                        // App_Data/ja/Resources/information.png inside the WPFControlLib assembly.
                        imgStrKey = String.Format(_RESKEY_MSGDLG_INFO_IMG, ResourceLanguage);
                        this.TxtTitle.Background = this.ResourceDictionary[_RESKEY_MSGDLG_BRUSH_INFO] as Brush;
                        this.ImageDialog.Visibility = Visibility.Visible;
                        this.TxtTitle.HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    case DialogImage.Warning:
                        imgStrKey = String.Format(_RESKEY_MSGDLG_WARNING_IMG, ResourceLanguage);
                        this.TxtTitle.Background = this.ResourceDictionary[_RESKEY_MSGDLG_BRUSH_WARNING] as Brush;
                        this.ImageDialog.Visibility = Visibility.Visible;
                        this.TxtTitle.HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    case DialogImage.Error:
                        imgStrKey = String.Format(_RESKEY_MSGDLG_ERROR_IMG, ResourceLanguage);
                        this.TxtTitle.Background = this.ResourceDictionary[_RESKEY_MSGDLG_BRUSH_ERROR] as Brush;
                        this.ImageDialog.Visibility = Visibility.Visible;
                        this.TxtTitle.HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                }

                // For None, imgStrKey is still null, so the null Source set in that case stands
                // and no stream is opened.
                if(imgStrKey != null)
                {
                    imgStream = Application.GetResourceStream(new System.Uri(imgStrKey, UriKind.Absolute));

                    if (imgStream != null)
                    {
                        // The using block disposes the resource stream once the frame is built.
                        // BitmapCacheOption.OnLoad makes the decoder read the whole image into
                        // memory first, so the first frame, Frames[0], stays usable after the
                        // stream is closed.
                        using (imgStream.Stream)
                        {
                            this.ImageDialog.Source = BitmapFrame.Create(imgStream.Stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Decoder.Frames[0];
                        }
                    }
                    else
                    {
                        // If no stream comes back, the image is cleared rather than left showing
                        // an icon from an earlier call.
                        this.ImageDialog.Source = null;
                    }
                }
            }
        }
        #endregion

        #region 表示の前の設定（基本ｼﾝｸﾞﾙﾒｯｾｰｼﾞﾀﾞｲｱﾛｸﾞ用）
        /// <summary>
        /// 表示の前の設定を用意する（基本ｼﾝｸﾞﾙﾒｯｾｰｼﾞﾀﾞｲｱﾛｸﾞ用）
        /// </summary>
        /// <param name="bodyMsg"></param>
        /// <param name="title"></param>
        /// <param name="debugMsg"></param>
        /// <param name="button"></param>
        /// <param name="image"></param>
        protected override void OnBeforeShow(string bodyMsg, string title, string debugMsg, DialogButton button, DialogImage image)
        {
            // The base implementation runs first. The texts are then copied into the three text
            // blocks before the debug visibility is decided and before the buttons and resources
            // are set.
            base.OnBeforeShow(bodyMsg, title, debugMsg, button, image);

            //本文ぶん描画する
            this.TxtTitle.Text = title;
            this.TxtBody.Text = bodyMsg;
            // The debug text is stored even when it will be collapsed. The Ctrl+Shift+C copy
            // decides whether to include it by reading TxtDebug.Visibility, not the text.
            this.TxtDebug.Text = debugMsg;

            //debug情報が無いとき、またはdefaultがRealseの場合は非表示
            this.TxtDebug.Visibility = (!Utility.IsNullOrEmptyWithTrim(debugMsg)
                                            && this.DefaultShowDetail.Equals(ShowDetail.Debug))
                                        ? Visibility.Visible : Visibility.Collapsed;
            //ﾎﾞﾀﾝ配置
            this.SetDialogButtons(button);
            //resource設定
            this.SetDialogResource(image);
        }
        #endregion
        #endregion

        #region キーイベント

        /// <summary>
        /// キー押下時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in e.SystemKey, so
            // Alt+F4 is recognised through SystemKey and marked handled here. Any other Alt
            // combination falls through untouched.
            switch (e.Key)
            {
                case Key.System:        //これやらないとAltF4で×が通じない
                    if (e.SystemKey.Equals(Key.F4))
                    {
                        //System確保
                        e.Handled = true;
                        break;
                    }
                    break;
                // C is checked together with the live state of either Shift key and either Ctrl
                // key, so Ctrl+Shift+C reaches the copy code but Ctrl+C alone does not.
                case Key.C:
                    //Ctrl+Shift+Cが押下されたら...

                    if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                    {
                        // The three section labels come from the dialog's ResourceDictionary, and
                        // without one nothing is copied. A missing label gives null through `as
                        // string`, and AppendLine(null) then writes only a line break.
                        if (this.ResourceDictionary != null)
                        {
                            string titleKey = this.ResourceDictionary[_RESKEY_MSGDLG_ALLCPY_TITLE] as string;
                            string bodyKey = this.ResourceDictionary[_RESKEY_MSGDLG_ALLCPY_BODY] as string;
                            string debugKey = this.ResourceDictionary[_RESKEY_MSGDLG_ALLCPY_DEBUG] as string;

                            // The separator width is the largest value from
                            // Utility.GetMaxByteLengthOfLine over the three labels and the three
                            // texts. For example, if the labels give 8, 20 and 6 and the texts
                            // give 15, 42 and 0, maxLine is 42 and each separator is 42 dashes.
                            // The debug text counts toward the width even when it is collapsed and
                            // left out of the copy.
                            int keyMax = Math.Max(Utility.GetMaxByteLengthOfLine(titleKey)
                                        , Math.Max(Utility.GetMaxByteLengthOfLine(bodyKey)
                                                , Utility.GetMaxByteLengthOfLine(debugKey)));

                            int valMax = Math.Max(Utility.GetMaxByteLengthOfLine(this.TxtTitle.Text)
                                        , Math.Max(Utility.GetMaxByteLengthOfLine(this.TxtBody.Text)
                                                  , Utility.GetMaxByteLengthOfLine(this.TxtDebug.Text)));

                            int maxLine = Math.Max(keyMax, valMax);

                            StringBuilder lineBuff = new StringBuilder();

                            for (int i = 0; i < maxLine; i++)
                            {
                                lineBuff.Append("-");
                            }

                            // Each section is written as separator, label, blank line, text. The
                            // title and body sections always appear, and a closing separator
                            // follows the last section.
                            StringBuilder buff = new StringBuilder();
                            buff.AppendLine(lineBuff.ToString());
                            buff.AppendLine(titleKey);
                            buff.AppendLine();
                            buff.AppendLine(this.TxtTitle.Text);
                            buff.AppendLine(lineBuff.ToString());
                            buff.AppendLine(bodyKey);
                            buff.AppendLine();
                            buff.AppendLine(this.TxtBody.Text);
                            buff.AppendLine(lineBuff.ToString());

                            // The current Visibility is read here, so the debug section is copied
                            // exactly when OnBeforeShow made it visible: when the debug text is
                            // not blank and DefaultShowDetail is Debug.
                            if (this.TxtDebug.Visibility.Equals(Visibility.Visible))
                            {
                                buff.AppendLine(debugKey);
                                buff.AppendLine();
                                buff.AppendLine(this.TxtDebug.Text);
                                buff.AppendLine(lineBuff.ToString());
                            }

                            //push
                            Clipboard.Clear();
                            Clipboard.SetText(buff.ToString(), TextDataFormat.Text);

                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
