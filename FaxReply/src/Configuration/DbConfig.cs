namespace FaxReply.Configuration {
    /// <summary>
    /// DB定義保持クラス
    /// </summary>
    public sealed class DbConfig {

        /// <summary>
        /// ワーク テーブル定義
        /// </summary>
        public DbDefine.WRK_RECEIVESHEET WRK_RECEIVESHEET { get; private set; }

        /// <summary>
        /// INFORMATION_SCHEMA.COLUMNS 定義
        /// </summary>
        public DbDefine.INFORMATION_SCHEMA_COLUMNS INFO_SCHEMA_COLUMNS { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DbConfig() {
            WRK_RECEIVESHEET = new DbDefine.WRK_RECEIVESHEET();
            INFO_SCHEMA_COLUMNS = new DbDefine.INFORMATION_SCHEMA_COLUMNS();
        }
    }
}
