/*
 * Static ShowModal overloads that all funnel into the last six-argument overload, filling in what
 * the caller left out. The owner becomes the window returned by Utility.GetActiveWindowToSync(),
 * the buttons become OK, the image becomes None, and a missing title or debug text is passed as
 * empty. The final overload builds a DialogMessage with the language and detail-display settings
 * from Configurator.App, shows it modally and returns the DialogEffect it reports.
 */
using System.Windows;
using FaxReply.Configuration;
using WPFCommonLib;
using WPFControlLib;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// 独自のダイアログクラスを管理します。
    /// </summary>
    public sealed class MessageDialog
    {
        /// <summary>
        /// オーナーをアクティブウィンドウ、ボタンメニュータイプを[OK]のダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg)
        {
            // The owner is looked up at call time, so the dialog attaches to whichever window is
            // active when this runs.
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg);
        }

        /// <summary>
        /// オーナーをアクティブウィンドウのダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, DialogBase.DialogButton button)
        {
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, button);
        }

        /// <summary>
        /// オーナーをアクティブウィンドウのダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, DialogBase.DialogButton button,
                                                        DialogBase.DialogImage image)
        {
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, button, image);
        }

        /// <summary>
        /// ボタンメニュータイプを[OK]のダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg)
        {
            // Two strings select ShowModal(bodyMsg, title) instead, so only a Window first
            // argument lands here; a literal null first argument is ambiguous between the two and
            // does not compile.
            return ShowModal(owner, bodyMsg, DialogBase.DialogButton.OK);
        }

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, DialogBase.DialogButton button)
        {
            return ShowModal(owner, bodyMsg, button, DialogBase.DialogImage.None);
        }


        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, DialogBase.DialogButton button,
                                                        DialogBase.DialogImage image)
        {
            // Supplies empty title and debug text and forwards to the six-argument overload.
            return ShowModal(owner, bodyMsg, "", "", button, image);
        }


        #region for 旧ダイアログ

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title)
        {
            // With no Window given, the second string is taken as the title rather than as a body
            // for an owner.
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, title);
        }

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title, DialogBase.DialogButton button)
        {
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, title, button);
        }

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title, DialogBase.DialogButton button,
                                                        DialogBase.DialogImage image)
        {
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, title, button, image);
        }

        /// <summary>
        /// ボタンメニュータイプを[OK]のダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title)
        {
            // Three arguments starting with a Window land here, while three strings select
            // ShowModal(bodyMsg, title, debugMsg).
            return ShowModal(owner, bodyMsg, title, DialogBase.DialogButton.OK);
        }

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title,
                                                        DialogBase.DialogButton button)
        {
            return ShowModal(owner, bodyMsg, title, button, DialogBase.DialogImage.None);
        }


        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title,
                                                        DialogBase.DialogButton button, DialogBase.DialogImage image)
        {
            // Only the debug text is left empty; the owner, title, buttons and image come from the
            // caller.
            return ShowModal(owner, bodyMsg, title, "", button, image);
        }


        #endregion


        #region for iMAGEACT

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title, string debugMsg)
        {
            // Stays on the string-first path, so the owner is looked up further down rather than
            // here.
            return ShowModal(bodyMsg, title, debugMsg, DialogBase.DialogButton.OK);
        }

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title, string debugMsg,
                                                        DialogBase.DialogButton button)
        {
            return ShowModal(bodyMsg, title, debugMsg, button, DialogBase.DialogImage.None);
        }

        /// <summary>
        /// 独自ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(string bodyMsg, string title, string debugMsg,
                                                        DialogBase.DialogButton button, DialogBase.DialogImage image)
        {
            // Among the debug-text overloads, this is where the active window is looked up before
            // the call moves to the owner-first form.
            return ShowModal(Utility.GetActiveWindowToSync(), bodyMsg, title, debugMsg, button, image);
        }

        /// <summary>
        /// ボタンメニュータイプを[OK]のダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title, string debugMsg)
        {
            return ShowModal(owner, bodyMsg, title, debugMsg, DialogBase.DialogButton.OK);
        }

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title, string debugMsg,
                                                        DialogBase.DialogButton button)
        {
            return ShowModal(owner, bodyMsg, title, debugMsg, button, DialogBase.DialogImage.None);
        }


        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>処理終了時のウインドウダイアログ効果</returns>
        public static DialogBase.DialogEffect ShowModal(Window owner, string bodyMsg, string title, string debugMsg,
                                                        DialogBase.DialogButton button,
                                                        DialogBase.DialogImage image)
        {
            // Language and ShowDetail are read from Configurator.App on each call; ShowDetail.Data
            // is cast to DialogMessage.ShowDetail, so it must hold a value of a type that casts to
            // it.
            DialogMessage mdlg = new DialogMessage
                                     {
                                         TargetLanguage = Configurator.App.Language.Data,
                                         Owner = owner,
                                         DefaultShowDetail = (DialogMessage.ShowDetail)Configurator.App.ShowDetail.Data
                                     };
            // ShowDialog blocks until the dialog closes, and its effect is returned unchanged.
            DialogBase.DialogEffect effect = mdlg.ShowDialog(bodyMsg, title, debugMsg, button, image);

            return effect;
        }

        #endregion
    }
}
