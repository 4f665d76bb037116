using System.Data;

using CommonLib;

namespace FaxReply.Configuration {
    /// <summary>
    /// アプリケーション定義設定情報クラス組み合わせ
    /// </summary>
    public sealed class AppDefine {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppDefine() { }

        /// <summary>
        /// 受信文詳細設定情報クラス
        /// </summary>
        public sealed class ShowDetail :DataFieldBase<int> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ShowDetail() { }
        }

        /// <summary>
        /// カーソル非表示設定情報クラス
        /// </summary>
        public sealed class ShowCursor : DataFieldBase<bool> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ShowCursor() { }
        }

        /// <summary>
        /// 画面高さ設定情報クラス
        /// </summary>
        public sealed class ScreenState :DataFieldBase<int> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ScreenState() { }
        }

        /// <summary>
        /// 表示言語設定情報クラス
        /// </summary>
        public sealed class Language : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Language() { }
        }

        /// <summary>
        /// 受信文印刷設定情報クラス
        /// </summary>
        public sealed class DefaultPrint : DataFieldBase<bool> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public DefaultPrint() { }
        }

        /// <summary>
        /// FAX設定Ip情報クラス
        /// </summary>
        public sealed class IP : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public IP() { }
        }

        /// <summary>
        /// トレース情報クラス
        /// </summary>
        public sealed class TraceSet : DataFieldBase<DataTable> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public TraceSet() { }
        }

        /// <summary>
        /// コマンド表示行数情報クラス
        /// </summary>
        public sealed class CmdsLineCount : DataFieldBase<int> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CmdsLineCount() { }
        }
    }
}
