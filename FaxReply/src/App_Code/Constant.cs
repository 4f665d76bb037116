/*
 * Holds the application's fixed values in one sealed class. These cover image types for receiving,
 * loading and saving documents, the save dialog filter and default names, argument counts and the
 * initialization switch, text limits, the rotation step, log size and file count limits, an error
 * return value and XML formatting settings. The DownloadDoc names are all built from one base
 * constant, so DEFAULT_DOWNLOAD_FILE_NAME is DownloadDoc.tif, and _SAVEFILE_FORMAT pads its
 * argument to three digits, so formatting it with 7 gives DownloadDoc-007s. The static properties
 * compute folder paths from the running AppDomain's base directory on every access, and
 * ConfigConstant builds its own paths from them, so both classes resolve against the same folder.
 * TraceType lists the trace destinations, with Missing at -1 and the others numbered from 0.
 */
namespace FaxReply.App_Code
{
    #region Main Constants
    /// <summary>
    /// アプリケーション全体の定数をまとめたクラス
    /// </summary>
    public sealed class Constant
    {
        #region Constants

        #region Private Constants

        /// <summary>
        /// 表示ボックス 横 最大幅を表します。
        /// </summary>
        public const double VIEW_BOX_MAX_WIDTH = 600d;

        /// <summary>
        /// メインスレッドの名前を表します。
        /// </summary>
        public const string MAIN_THREAD_NAME = "MAIN_THREAD";

        /// <summary>
        /// DPI 標準を表します。
        /// </summary>
        public const double DEFAULT_DPI = 96;

        /// <summary>
        /// データベース パスワードを表します。
        /// </summary>
        public const string DB_PASSWORD = "<DB_PASSWORD>";
        #endregion

        #region Public Constants

        /// <summary>
        /// 文書譲渡時 画像タイプを表します。
        /// </summary>
        public const WPFCommonLib.ImageType RECEIVE_IMAGE_TYPE = WPFCommonLib.ImageType.MultiTIFF;

        /// <summary>
        /// 返信文書 読込時 画像タイプを表します。
        /// </summary>
        public const WPFCommonLib.ImageType LOAD_IMAGE_TYPE = WPFCommonLib.ImageType.SingleTIFF;

        /// <summary>
        /// 返信文書 保存時 画像タイプを表します。
        /// </summary>
        public const WPFCommonLib.ImageType SAVE_IMAGE_TYPE = WPFCommonLib.ImageType.SingleTIFF;

        /// <summary>
        /// 保存ダイアログ 拡張選択 を表します。
        /// </summary>
        public const string SAVE_IMAGE_FILE_FORMAT = "JPEG (*.jpg)|*.jpg;*.jpeg|24 bit bitmap (*.bmp)|*.bmp|24bit Tiff(*.tiff)|*.tiff;*.tif";

        /// <summary>
        /// 既定 拡張 を表します。
        /// </summary>
        public const string SAVE_IMAGE_DEFAULT_EXTENSION = ".jpg";

        /// <summary>
        /// 返信文書 既定のファイル名を表します。
        /// </summary>
        public const string SAVE_IMAGE_DEFAULT_FILE_NAME = "ReplyDoc";

        /// <summary>
        /// 譲渡文書 カスタム ボックス 書式を表します。
        /// </summary>
        public const string DOWNLOAD_DOC_BASE_NAME = "DownloadDoc";

        /// <summary>
        /// 譲渡文書 既定 ファイル名を表します。
        /// </summary>
        public const string DEFAULT_DOWNLOAD_FILE_NAME = DOWNLOAD_DOC_BASE_NAME + ".tif";

        /// <summary>
        /// 譲渡文書 ファイル名を表します。
        /// </summary>
        public const string _SAVEFILE_FORMAT = DOWNLOAD_DOC_BASE_NAME + "-{0:D3}s";

        /// <summary>
        /// 印刷 ファイル名を表します。
        /// </summary>
        public const string PRINT_FILE_NAME = "PrintImage";

        /// <summary>
        /// 既定 引数 の数を表します。
        /// </summary>
        public const int DEFAULT_APP_ARGS_NUM = 2;

        /// <summary>
        /// 初期化 モード 引数 の数を表します。
        /// </summary>
        public const int INITIALIZE_MODE_APP_ARGS_NUM = 2;

        /// <summary>
        /// 初期化 モード パラメーターを表します。
        /// </summary>
        public const string INITIALIZE_MODE_PARAMETER = "/INIT";

        /// <summary>
        /// 定型文 個数 最大数を表します。
        /// </summary>
        public const int FORMAL_TEXT_MAX_NUM = 10;

        /// <summary>
        /// 定型文1個の文字 最大数を表します。
        /// </summary>
        public const int FORMAL_TEXT_CHAR_MAX_NUM = 100;

        /// <summary>
        /// コメント エリア 文字列 最大数を表します。
        /// </summary>
        public const int TEXT_AREA_MAX_CHAR_NUM = 1000;

        /// <summary>
        /// 展開 既定 角度を表します。
        /// </summary>
        public const int DEFAULT_ROTATE_ANGLE = 90;

        /// <summary>
        /// ログ ファイル 既定 最大サイズを表します。
        /// </summary>
        public const long DEFAULT_LOG_MAX_SIZE = 524288;

        /// <summary>
        /// ログ ファイル 既定 名称 変更サイズを表します。
        /// </summary>
        public const long DEFAULT_LOG_RENAME_SIZE = 519168;

        /// <summary>
        /// ログ ファイル 既定 最大数を表します。
        /// </summary>
        public const int DEFAULT_LOG_FILE_MAX_NUM = 5;

        /// <summary>
        /// 例外 または 警告 の返却 既定 値を表します。
        /// </summary>
        public const int DEFAULT_FUNCTION_ERROR = -100;

        /// <summary>
        /// XML 入出力時 インデント設定 を表します。
        /// </summary>
        public const bool IO_XML_INDENT = true;

        /// <summary>
        /// XML 入出力時 インデントで利用する文字列 を表します。
        /// </summary>
        public const string IO_XML_INDENTCHARS = "    ";
        #endregion
        #endregion

        #region Enumerations

        /// <summary>
        /// トレースの出力先を表します。
        /// </summary>
        public enum TraceType
        {
            /// <summary>
            /// 如何なる状態でも Missing となることを表します。
            /// </summary>
            Missing = -1,
            /// <summary>
            /// ファイルへ出力するための値を表します。
            /// </summary>
            ToFile,
            /// <summary>
            /// イベント ログへ出力するための値を表します。
            /// </summary>
            ToEventLog,
            /// <summary>
            /// データベースへ出力するための値を表します。
            /// </summary>
            ToDatabase,
        }
        #endregion

        #region Properties

        /// <summary>
        /// 現在実行中のアプリケーションのファイル名 を取得します。
        /// </summary>
        public static string ASSEMBLY_NAME
        {
            // Evaluated on every read, since nothing is cached.
            get
            {
                // GetExecutingAssembly returns the assembly holding this code, and
                // ManifestModule.Name is the file name of its main module including the extension;
                // ConfigConstant strips that extension to build configuration file names.
                return System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name;
            }
        }

        /// <summary>
        /// 実行中の AppDomain 内にカレント ディレクトリ 情報を取得します。
        /// </summary>
        public static string CURRENT_DIRECTORY
        {
            get
            { 
                // The paths below and in ConfigConstant append folder names straight onto this
                // value, so they depend on it ending with a directory separator.
                return System.AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// 既定の保存場所画像情報 を取得します。
        /// </summary>
        public static string PATH_DEFAULT_PIC_FOLDER
        {
            get
            {
                // Unlike the ConfigConstant paths, this one has no trailing separator, so a caller
                // must add one before appending a file name.
                return CURRENT_DIRECTORY + @"Pic";
            }
        }

        /// <summary>
        /// 既定の保存 文書情報 を取得します。
        /// </summary>
        public static string PATH_DEFAULT_PIC_WORK_FOLDER
        {
            get
            {
                // The work folder sits inside the Pic folder returned above, so both move together
                // if the base directory changes.
                return CURRENT_DIRECTORY + @"Pic\Work";
            }
        }

        /// <summary>
        /// 構成情報 I/O 時 エンコード情報 を取得します。
        /// </summary>
        public static System.Text.Encoding IO_XML_ENCODING
        {
            get
            {
                // Encoding.UTF8 is a shared static instance, so every read returns the same
                // object; it sits alongside IO_XML_INDENT and IO_XML_INDENTCHARS as the XML input
                // and output settings.
                return System.Text.Encoding.UTF8;
            }
        }
        #endregion
    }
    #endregion
}
