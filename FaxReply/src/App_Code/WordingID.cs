/*
 * Holds the fixed string keys that select localized UI text, grouped by prefix: MN for menu items,
 * BTN for toolbar buttons, TXB for option labels, TL for titles, CMB for combo box entries, MSG
 * for dialog messages and titles, FT for the stock reply texts, CM for context menu items and CR
 * for a custom control. A caller passes one of these keys to WordingConfig.GetWording to fetch the
 * text in the configured language. Configurator.Load does this with the three FT keys to fill the
 * ten stock texts on first run. Each key is a const, so its value is compiled into every assembly
 * that uses it, and changing a value means rebuilding those assemblies.
 */
namespace FaxReply.App_Code {
    /// <summary>
    /// The key numbers are not contiguous. TXB starts at 00004 and jumps from 00006 to 00011. MSG
    /// is split into bands: 00xxx for system errors, 01xxx for information, 03xxx mostly for
    /// errors, 04xxx for dialog titles and 05xxx for confirmations. Because of these gaps and
    /// bands, a new key should follow its group's band rather than the next free number. Nothing
    /// here stops two names from sharing one value, so each new value must also be checked for
    /// uniqueness.
    /// </summary>
    public sealed class WordingID {

        /// <summary>
        /// メニュー
        /// </summary>
        // メニュー：終了
        public const string MN_EXIT = "MN00000";
        // メニュー：タスクメニュー
        public const string MN_HELP_H = "MN00001";
        // メニュー：バージョン情報
        public const string MN_VERSION = "MN00002";
        // メニュー：ヘルプ（目次）
        public const string MN_HELP_TABLE_OF_CONTENTS = "MN00003";

        /// <summary>
        /// ツールボタン
        /// </summary>  
        // ボタン：選択
        public const string BTN_SELECT = "BTN00001";
        // ボタン：テキスト
        public const string BTN_TEXT = "BTN00002";
        // ボタン：左手用
        public const string BTN_LONG_HAND = "BTN00003";
        // ボタン：送信日時
        public const string BTN_SENTEMCE_DATE = "BTN00004";
        // ボタン：送信日時
        public const string BTN_SENTEMCE = "BTN00005";
        // ボタン：x
        public const string BTN_CLEAR = "BTN00006";

        // ボタン：ツール
        public const string BTN_TOOL = "BTN00007";
        // ボタン：印刷
        public const string BTN_PRINT = "BTN00008";
        // ボタン：挿入
        public const string BTN_INSERT = "BTN00009";
        // ボタン：削除
        public const string BTN_DELETE = "BTN00010";
        // ボタン：広さ
        public const string BTN_ZOOM = "BTN00011";
        // ボタン：回転
        public const string BTN_ROTATE = "BTN00012";
        // メニュー：マーカー
        public const string BTN_PEN = "BTN00013";
        // メニュー：消しゴム
        public const string BTN_ERASER = "BTN00014";
        // ボタン：名前
        public const string BTN_SAVE = "BTN00015";
        // ボタン：キャンセル
        public const string BTN_CANCEL = "BTN00016";
        // ボタン：複数削除
        public const string BTN_DELETE_SELECT = "BTN00017";

        /// <summary>
        /// テキストボックス
        /// </summary>  
        // テキストボックス：フォントサイズ
        public const string TXB_FONT_SIZE = "TXB00004";
        // テキストボックス：フォントスタイル
        public const string TXB_FONT_STYLE = "TXB00005";
        // テキストボックス：フォント色
        public const string TXB_FONT_COLOR = "TXB00006";
        // テキストボックス：背景
        public const string TXB_BACK_COLOR = "TXB00011";
        // テキストボックス：書式
        public const string TXB_FORMAT_TEXT = "TXB00012";
        // テキストボックス：太さ
        public const string TXB_PEN_SIZE = "TXB00013";
        // テキストボックス：ペン色
        public const string TXB_PEN_COLOR = "TXB00014";
        // テキストボックス：消しゴム
        public const string TXB_ERASER_TYPE = "TXB00015";
        // テキストボックス：解像度
        public const string TXB_RESOLUTION = "TXB00016";
        // テキストボックス：サイズ
        public const string TXB_SIZE = "TXB00017";
        // テキストボックス：全選択
        public const string TXB_SELECT_ALL = "TXB00018";

        /// <summary>
        /// テキスト
        /// </summary>  
        // テキスト：[アプリケーションタイトル]
        public const string TL_APP_TITLE = "TL00000";
        // テキスト：[解像度][サイズ]
        public const string TL_SIZE_RESOLUTION = "TL00001";

        /// <summary>
        /// コンボボックス
        /// </summary>  
        // コンボボックス：黒
        public const string CMB_BLACK = "CMB00000";
        // コンボボックス：青
        public const string CMB_BLUE = "CMB00001";
        // コンボボックス：赤
        public const string CMB_RED = "CMB00002";
        // コンボボックス：マゼンダ
        public const string CMB_MAGENTA = "CMB00003";
        // コンボボックス：緑
        public const string CMB_GREEN = "CMB00004";
        // コンボボックス：シアン
        public const string CMB_CYAN = "CMB00005";
        // コンボボックス：黄
        public const string CMB_YELLOW = "CMB00006";
        // コンボボックス：白
        public const string CMB_WHITE = "CMB00007";
        // コンボボックス：透明
        public const string CMB_TRANSPARENT = "CMB00008";
        // コンボボックス：標準
        public const string CMB_NORMAL = "CMB00009";
        // コンボボックス：Bold
        public const string CMB_BOLD = "CMB00010";
        // コンボボックス：Italic
        public const string CMB_ITALIC = "CMB00011";
        // コンボボックス：太
        public const string CMB_THICK = "CMB00012";
        // コンボボックス：細
        public const string CMB_THIN = "CMB00013";
        // コンボボックス：ポイント
        public const string CMB_POINT = "CMB00014";
        // コンボボックス：ストローク
        public const string CMB_STROKE = "CMB00015";


        #region ダイアログ表示用メッセージ

        /// <summary>
        /// メッセージ
        /// </summary>
        // メッセージ：システムエラー
        public const string MSG_ERR_SYS = "MSG00000";
        // メッセージ：アプリケーションの再起動
        public const string MSG_ERR_RESTART_APPLICATION = "MSG00001";
        // メッセージ：保存完了
        public const string MSG_INFO_COMPLETED_SAVE = "MSG01001";
        // メッセージ：少々お待ち下さい
        public const string MSG_INFO_WAIT_A_MOMENT = "MSG01002";
        // メッセージ：画像サイズ過剰
        public const string MSG_INFO_TOO_BIG_IMAGE_SIZE = "MSG01003";
        // メッセージ：文書ダウンロード失敗
        public const string MSG_ERR_FAILED_TO_DOWNLOAD = "MSG03002";
        // メッセージ：分割実行失敗
        public const string MSG_ERR_FAILED_SPLIT = "MSG03003";
        // メッセージ：文字上限エラー
        public const string MSG_ERR_OVER_CHAR_NUM = "MSG03004";
        // メッセージ：送信失敗
        public const string MSG_ERR_FAILED_FAX_SENDING = "MSG03005";
        // メッセージ：対象1ページ
        public const string MSG_ERR_SELECT_PAGE_FIRST = "MSG03006";
        // メッセージ：対象2ページ
        public const string MSG_ERR_SELECT_PAGE_SECOND = "MSG03007";
        // メッセージ：印刷失敗
        public const string MSG_ERR_FAILED_PRINT = "MSG03008";
        // メッセージ：削除失敗
        public const string MSG_ERR_FAILED_DELETE_PAGE = "MSG03009";
        // メッセージ：アプリ重複起動
        public const string MSG_ERR_APP_DUPLICATION = "MSG03010";
        // メッセージ：初回ファイル読込失敗
        public const string MSG_ERR_CAN_NOT_READ_WORDING_FILE = "MSG03011";
        // メッセージ：編集ファイル保存失敗
        public const string MSG_ERR_FAILED_TO_SAVE_EDITED_IMAGE = "MSG03012";
        // メッセージ：不正な帳票情報
        public const string MSG_ERR_NOT_EXIST_INDICATED_DOCUMENT = "MSG03013";
        // メッセージ：通信エラー
        public const string MSG_ERR_COMMUNICATION = "MSG03014";
        // メッセージ：ファイル名重複
        public const string MSG_ERR_ALREADY_EXIST_SAME_FILE_NAME = "MSG03015";
        // メッセージ：印刷対象無し
        public const string MSG_ERR_NOT_EXIST_PRINT_IMAGE = "MSG03016";
        // メッセージ：削除対象無し
        public const string MSG_ERR_SELECT_PAGE_FOR_DELETE = "MSG03017";
        // メッセージ：文字入力
        public const string MSG_ERR_SELECT_TEXTBOX = "MSG03018";
        // メッセージ：編集画像(Text)
        public const string MSG_WARNING_OBJECT_OUT_IMAGE = "MSG03019";

        #endregion

        #region ハンドリングメッセージ

        /// <summary>
        /// ダイアログタイトル
        /// </summary>
        // 印刷
        public const string MSG_DLG_TITLE_PRINT = "MSG04000";
        // 削除処理確認
        public const string MSG_DLG_TITLE_DELETE_PAGE_CONFIRM = "MSG04001";
        // 読込エラー
        public const string MSG_DLG_TITLE_DOWNLOAD_ERROR = "MSG04002";
        // 情報
        public const string MSG_DLG_TITLE_INFORMATION = "MSG04003";
        // アプリ終了確認
        public const string MSG_DLG_TITLE_CONFIRM_APP_EXIT = "MSG04004";
        // 印刷完了
        public const string MSG_DLG_TITLE_FINISH_PRINT = "MSG04005";


        /// <summary>
        /// 確認文
        /// </summary>
        // ページ削除確認のメッセージ
        public const string MSG_CONFIRM_DELETE_PAGE = "MSG05000";
        // 編集画像削除確認
        public const string MSG_CONFIRM_EDITED_IMAGE_EXIST = "MSG05001";
        // デフォルト印刷を確認
        public const string MSG_CONFIRM_PRINT_DEFAULT_PAPER = "MSG05002";

        #endregion

        #region 定型文

        /// <summary>
        /// 定型文
        /// </summary>
        // カスタマイズが必要なシステムによって帳票利用を禁止します
        public const string MSG_FT_CONFIRMED = "FT00001";
        // カスタマイズが必要なシステムにより帳票利用を禁止しています
        public const string MSG_FT_RECEIVED = "FT00002";
        // カスタマイズが必要なシステムによって{0}項目のサイズオーバーとなっているか、手入力されています
        public const string MSG_FT_BASE = "FT00003";

        #endregion

        #region コンテキストメニュー

        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        // 文字を先頭に移動
        public const string CM_TEXTBOX_FIRST = "CM00000";
        // 文字を最後に移動
        public const string CM_TEXTBOX_LAST = "CM00001";
        // 文字を前に移動
        public const string CM_TEXTBOX_FORWARD = "CM00002";
        // 文字を後ろに移動
        public const string CM_TEXTBOX_BACKWARD = "CM00003";
        // 線を先頭に移動
        public const string CM_STROKE_FIRST = "CM00004";
        // 線を最後に移動
        public const string CM_STROKE_LAST = "CM00005";

        #endregion

        #region カスタムコントロール

        /// <summary>
        /// カスタムコントロール
        /// </summary>
        // クリア確認メッセージ
        public const string CR00001 = "CR00001"; 

        #endregion
    }

}
