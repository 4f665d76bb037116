/*
 * Maps a fatal error code to a caption and message read from the wording table. GetErrorWording
 * picks the pair of wording IDs for the stored ErrorID and hands them to GetCriticalErrorWording.
 * That method writes the looked-up text into the caller's ref variables. An empty ID leaves its
 * variable untouched, so whatever the caller passed in stays as the default.
 */
using FaxReply.Configuration;
using System.Windows;

namespace FaxReply.App_Code
{
    /// <summary>
    /// クリティカルエラー情報
    /// </summary>
    public class CriticalError
    {
        /// <summary>
        ///クリティカルエラーID
        /// </summary>
        public enum ID
        {
            /// <summary>
            ///システムエラー
            /// </summary>
            SystemError = 0,

            /// <summary>
            ///スキャン原稿無し
            /// </summary>
            NotExistIndicatedDocument = 1,

            /// <summary>
            ///通信エラー
            /// </summary>
            CommunicationError = 2,

            /// <summary>
            ///ワーディングファイル不正
            /// </summary>
            FailedToReadWordingFile = 3,

            /// <summary>
            ///２重起動
            /// </summary>
            ApplicationDupulication = 4,

        };

        // member
        private ID _id;

        /// <summary>
        /// クリティカルエラーID
        /// </summary>
        public ID ErrorID
        {
            get { return _id; }
            // ErrorID can change after construction, and the next GetErrorWording call uses the
            // new value.
            set { _id = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">クリティカルエラーID</param>
        public CriticalError(ID id)
        {
            this._id = id;
        }

        /// <summary>
        /// クリティカルエラーのワーディングを取得
        /// </summary>
        /// <param name="caption">キャプション</param>
        /// <param name="message">メッセージ</param>
        /// <returns>常に true</returns>
        public bool GetErrorWording(ref string caption, ref string message)
        {
            switch (this.ErrorID)
            {
                case ID.SystemError:
                    // Each case pairs a caption ID with a message ID; SystemError, for example,
                    // asks for MSG00000 as the caption and MSG00001 as the message.
                    this.GetCriticalErrorWording(WordingID.MSG_ERR_SYS, WordingID.MSG_ERR_RESTART_APPLICATION, ref caption, ref message);
                    break;

                case ID.NotExistIndicatedDocument:
                    this.GetCriticalErrorWording(WordingID.MSG_ERR_NOT_EXIST_INDICATED_DOCUMENT, WordingID.MSG_ERR_FAILED_TO_DOWNLOAD, ref caption, ref message);
                    break;

                case ID.CommunicationError:
                    this.GetCriticalErrorWording(WordingID.MSG_DLG_TITLE_DOWNLOAD_ERROR, WordingID.MSG_ERR_COMMUNICATION, ref caption, ref message);
                    break;

                case ID.FailedToReadWordingFile:
                    // No caption ID is given here, so caption keeps the caller's value and only
                    // message is replaced.
                    this.GetCriticalErrorWording("", WordingID.MSG_ERR_CAN_NOT_READ_WORDING_FILE, ref caption, ref message);
                    break;

                case ID.ApplicationDupulication:
                    this.GetCriticalErrorWording("", WordingID.MSG_ERR_APP_DUPLICATION, ref caption, ref message);
                    break;
            }

            // An ID outside the listed cases matches no branch, leaves both strings unchanged and
            // still returns true.
            return true;
        }

        /// <summary>
        /// クリティカルエラー用ワーディング　取得
        /// </summary>
        /// <param name="captionID">キャプションのワーディングID</param>
        /// <param name="messageID">メッセージのワーディングID</param>
        /// <param name="caption">キャプション</param>
        /// <param name="message">メッセージ</param>
        /// <returns>常に true</returns>
        private bool GetCriticalErrorWording(string captionID, string messageID, ref string caption, ref string message)
        {
            if (!string.IsNullOrEmpty(captionID))
            {
                // GetWording returns an empty string for an ID it does not find, so an unknown
                // caption ID blanks caption rather than keeping the caller's value.
                caption = Configurator.Wording.GetWording(captionID);
            }

            if (!string.IsNullOrEmpty(messageID))
            {
                message = Configurator.Wording.GetWording(messageID);
            }

            // Always true, so callers cannot tell from the result whether any text was found.
            return true;
        }
    }
}
