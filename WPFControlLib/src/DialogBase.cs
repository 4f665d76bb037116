/*
 * Base window for modal message dialogs. The ShowDialog overload with message arguments fills in a
 * title when none is given, taking it from the first merged resource dictionary according to the
 * image kind. It then passes everything to the OnBeforeShow hook so a subclass can lay out its
 * content, shows the window modally and returns DlgEffect, which holds whatever a subclass stored
 * there before the window closed. Setting TargetLanguage points that same dictionary at a
 * language-specific XAML file and falls back to ja-JP. Resources.MergedDictionaries must hold at
 * least one dictionary, because both paths read entry 0.
 */
using System.Windows;
using System;
using CommonLib;

namespace WPFControlLib
{
    /// <summary>
    /// ダイアログ基本
    /// </summary>
    public class DialogBase : WindowBase
    {
        /// <summary>ダイアログ表示ボタン種
        /// OK,OKCancel,YesNoCancel,YesNo</summary>
        public enum DialogButton
        {
            // OK
            OK = 0,
            // OK,Cancel
            OKCancel,
            // Yes,No,Cancel
            YesNoCancel,
            // Yes,No
            YesNo,
        }

        /// <summary>ダイアログ表示画像種</summary>
        public enum DialogImage
        {
            // 画像なし
            None = 0,
            // 情報
            Information,
            // 警告
            Warning,
            // エラー
            Error,
        }

        /// <summary>ダイアログ処理結果種</summary>
        public enum DialogEffect
        {
            // なし
            None = 0,
            // OK
            OK,
            // Cancel
            Cancel,
            // Yes
            Yes,
            // No
            No,
        }

        /// <summary>
        /// Resource keys for the default titles, one for each named DialogImage value. ShowDialog
        /// reads them from ResourceDictionary when the caller passes a blank title.
        /// </summary>
        private const string _RESKEY_DLBBASE_DEFAULT_TITLE = "DialogBaseString_DefaultTitle";

        private const string _RESKEY_DLBBASE_INFO_TITLE = "DialogBaseString_InformationTitle";

        private const string _RESKEY_DLBBASE_WAR_TITLE = "DialogBaseString_WarningTitle";

        private const string _RESKEY_DLBBASE_ERR_TITLE = "DialogBaseString_ErrorTitle";

        /// <summary>
        /// Stays null until TargetLanguage is set, and ResourceLanguage reports ja-JP while it is
        /// null.
        /// </summary>
        private string _targetlanguage;


        /// <summary>
        /// ダイアログ結果取得
        /// </summary>
        protected DialogEffect DlgEffect { get; set; }

        /// <summary>
        /// リソースディクショナリの取得を行います。
        /// </summary>
        protected ResourceDictionary ResourceDictionary { get { return Resources.MergedDictionaries[0]; } }

        /// <summary>ターゲット言語</summary>
        public string TargetLanguage
        {
            get
            {
                return _targetlanguage;
            }
            set
            {
                // Assigning the current value again does nothing, so the dictionary reloads only
                // on a real change. Example: "en-US" loads
                // App_Data/en-US/WPFControlLibDictionary.xaml, while a blank string loads the
                // ja-JP file through ResourceLanguage.
                if (_targetlanguage != value)
                {
                    _targetlanguage = value;
                    // 使用言語の変更が行われた場合、リソースディクショナリをリロードし、言語を変更する
                    ResourceDictionary.Source = new Uri(string.Format(Constant.RESOURCE_DICTIONARY_PATH, ResourceLanguage));
                }
            }
        }

        /// <summary>リソースを読む言語 (ターゲット言語が未設定なら ja-JP)</summary>
        protected string ResourceLanguage
        {
            get
            {
                return Utility.IsNullOrEmptyWithTrim(_targetlanguage) ? "ja-JP" : _targetlanguage;
            }
        }

        /// <summary>ダイアログ表示
        /// <para>使用条件：</para>
        /// <para>タイトルが設定されていない場合は規定値に設定</para>
        /// <para>表示前にOnBeforeShow()を呼び出し</para>
        /// </summary>
        /// <param name="bodyMsg">メッセージ本文</param>
        /// <param name="title">タイトル</param>
        /// <param name="debugMsg">デバック用メッセージ</param>
        /// <param name="button">表示するボタン</param>
        /// <param name="image">表示する画像種類</param>
        public DialogEffect ShowDialog(string bodyMsg, string title, string debugMsg, DialogButton button, DialogImage image)
        {
            // 入力をチェック
            if (Utility.IsNullOrEmptyWithTrim(title))
            {
                // The title is replaced only when it is blank. A missing key or a non-string
                // resource yields null through the as-cast. An image value outside the four named
                // ones leaves the blank title unchanged.
                switch (image)
                {
                    case DialogImage.None:
                        title = ResourceDictionary[_RESKEY_DLBBASE_DEFAULT_TITLE] as string;
                        break;
                    case DialogImage.Information:
                        title = ResourceDictionary[_RESKEY_DLBBASE_INFO_TITLE] as string;
                        break;
                    case DialogImage.Warning:
                        title = ResourceDictionary[_RESKEY_DLBBASE_WAR_TITLE] as string;
                        break;
                    case DialogImage.Error:
                        title = ResourceDictionary[_RESKEY_DLBBASE_ERR_TITLE] as string;
                        break;
                }
            }

            OnBeforeShow(bodyMsg, title, debugMsg, button, image);
            // Window.ShowDialog blocks until the window closes. DlgEffect is not reset here, so a
            // reused instance returns its previous result unless the subclass assigns a new one.
            ShowDialog();

            return DlgEffect;
        }

        /// <summary>
        /// ダイアログ 表示前の処理
        /// </summary>
        protected virtual void OnBeforeShow(string bodyMsg, string title, string debugMsg, DialogButton button, DialogImage image)
        {

        }


    }
}
