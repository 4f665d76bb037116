/*
 * Holds the names and locations used by the configuration code. These are the DataSet, table and
 * field names for the settings and message XML, the wording, resource dictionary and help file
 * names, and folder paths. The path properties build on Constant.CURRENT_DIRECTORY and end with a
 * backslash, so a file name can be appended directly. A shared default configuration lives in
 * Settings, while each Windows user gets a subfolder named after the login name.
 */
namespace FaxReply.Configuration.App_Code
{
    /// <summary>
    /// 構成情報の定数をまとめたクラス
    /// </summary>
    public sealed class ConfigConstant
    {
        #region Constants

        #region Private Constants

        public const string APP_CONFIG_DATASETNAME = "FaxReply";

        public const string APP_CONFIG_TABLENAME = "Settings";

        public const string APP_FORMAL_TEXT_TABLENAME = "FormalText";

        /// <summary>
        /// 加工デファイン データ フィールド 名称 スキーマを表します。
        /// </summary>
        public const string FI_TYPE_FIELD_BASE_NAME = "Name";

        /// <summary>
        /// 加工デファイン データ フィールド データ型 スキーマを表します。
        /// </summary>
        public const string FI_TYPE_FIELD_BASE_TYPE = "Type";

        /// <summary>
        /// 加工データ フィールド 名称 スキーマを表します。
        /// </summary>
        public const string FI_DATA_FIELD_BASE_NAME = "Name";

        /// <summary>
        /// 加工データ フィールド データ スキーマを表します。
        /// </summary>
        public const string FI_DATA_FIELD_BASE_DATA = "Data";

        /// <summary>
        /// メッセージ データ フィールド ID スキーマを表します。
        /// </summary>
        public const string FI_MSG_FIELD_BASE_ID = "ID";

        /// <summary>
        /// メッセージ データ フィールド 本文 スキーマを表します。
        /// </summary>
        public const string FI_MSG_FIELD_BASE_BODY = "Body";
        #endregion

        #region Public Constants

        /// <summary>
        /// WordingConfig.InitWordingSet uses these as the names of its DataSet and of its single
        /// table.
        /// </summary>
        public const string MESSAGE_CONFIG_DATASETNAME = "Messages";

        public const string MESSAGE_CONFIG_TABLENAME = "Message";

        /// <summary>
        /// Wording ファイル名を表します。
        /// </summary>
        public const string WORDING_FILE_NAME_UI = "Wording.xml";

        /// <summary>
        /// Resouce ファイル名を表します。
        /// </summary>
        public const string RESOURCE_FILE_NAME = "FaxReplyDictionary.xaml";


        /// <summary>
        /// Help ファイル名を表します。
        /// </summary>
        public const string HELP_FILE_NAME = @"Help\FaxReplyHelp.chm";
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// 既定の構成ファイル パスを表します。
        /// </summary>
        public static string DEFAULT_APP_CONFIG_PATH
        {
            get
            {
                // Trailing backslash included, so DEFAULT_APP_CONFIG_NAME can be appended as is.
                return FaxReply.App_Code.Constant.CURRENT_DIRECTORY + @"Settings\";
            }
        }
        
        /// <summary>
        /// 既定の構成ファイル名を表します。
        /// </summary>
        public static string DEFAULT_APP_CONFIG_NAME
        {
            get
            {
                // Keeps only the base of the module file name: a module named App.exe gives
                // App.default here and App.xml for APP_CONFIG_NAME.
                return System.IO.Path.GetFileNameWithoutExtension(FaxReply.App_Code.Constant.ASSEMBLY_NAME) + ".default";
            }
        }

        /// <summary>
        /// 現在の Windows ログイン ユーザ単位で生成される構成ファイルパスを表します。
        /// </summary>
        public static string APP_CONFIG_PATH
        {
            get
            {
                // Environment.UserName is read on each access, so the folder follows whichever
                // account runs the process.
                return FaxReply.App_Code.Constant.CURRENT_DIRECTORY + string.Format("Settings\\{0}\\", System.Environment.UserName);
            }
        }

        /// <summary>
        /// 現在の Windows ログイン ユーザ単位で生成される構成ファイル名を表します。
        /// </summary>
        public static string APP_CONFIG_NAME
        {
            get
            {
                return System.IO.Path.GetFileNameWithoutExtension(FaxReply.App_Code.Constant.ASSEMBLY_NAME) + ".xml";
            }
        }

        /// <summary>
        /// リソース 情報パスを表します。
        /// </summary>
        public static string RESOURCES_PATH
        {
            get
            {
                // WordingConfig looks for the wording file directly inside this folder, appending
                // the file name right after the trailing backslash.
                return FaxReply.App_Code.Constant.CURRENT_DIRECTORY + @"App_Data\";
            }
        }
        #endregion
    }
}
