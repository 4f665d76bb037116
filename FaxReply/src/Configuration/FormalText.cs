namespace FaxReply.Configuration {
    /// <summary>
    /// 定型文設定情報クラス組み合わせ
    /// </summary>
    public sealed class FormalText {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormalText() { }

        /// <summary>
        /// 定型文１設定情報クラス
        /// </summary>
        public sealed class Formal1 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal1() { }
        }

        /// <summary>
        /// 定型文２設定情報クラス
        /// </summary>
        public sealed class Formal2 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal2() { }
        }

        /// <summary>
        /// 定型文３設定情報クラス
        /// </summary>
        public sealed class Formal3 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal3() { }
        }

        /// <summary>
        /// 定型文４設定情報クラス
        /// </summary>
        public sealed class Formal4 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal4() { }
        }

        /// <summary>
        /// 定型文５設定情報クラス
        /// </summary>
        public sealed class Formal5 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal5() { }
        }

        /// <summary>
        /// 定型文６設定情報クラス
        /// </summary>
        public sealed class Formal6 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal6() { }
        }

        /// <summary>
        /// 定型文７設定情報クラス
        /// </summary>
        public sealed class Formal7 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal7() { }
        }

        /// <summary>
        /// 定型文８設定情報クラス
        /// </summary>
        public sealed class Formal8 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal8() { }
        }

        /// <summary>
        /// 定型文９設定情報クラス
        /// </summary>
        public sealed class Formal9 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal9() { }
        }

        /// <summary>
        /// 定型文１０設定情報クラス
        /// </summary>
        public sealed class Formal10 : DataFieldBase<string> {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Formal10() { }
        }
    }
}
