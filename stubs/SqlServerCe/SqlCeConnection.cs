/*
 * SQL Server Compact 4.0 の代替品 (stand-in): SqlCeConnection。
 * 処理は Mono.Data.Sqlite の SqliteConnection に任せます。SQL Server Compact に合わせている点:
 * - Data Source はファイル パス。|DataDirectory| を AppDomain の DataDirectory (なければアプリケーションの
 *   基底フォルダー) に置き換え、\ をこのプラットフォームの区切り文字にします (ネイティブの SQLite には
 *   MONO_IOMAP が効かないため)。Password は受け取るだけで使いません。
 * - ファイルがなければ Open は SqlCeException を投げます (SQL Server Compact は Open で作成しない)。
 * - 開いた時点の実テーブルから INFORMATION_SCHEMA.COLUMNS (TABLE_NAME、COLUMN_NAME、
 *   CHARACTER_MAXIMUM_LENGTH) を作ります。長さは nvarchar(260) のような宣言から取り、なければ null です。
 */
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// SQL Server Compact への接続
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        /// <summary>
        /// 接続ごとにメモリー上に作る INFORMATION_SCHEMA.COLUMNS
        /// </summary>
        private const string INFORMATION_SCHEMA_SQL =
            "ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;" +
            "CREATE TABLE INFORMATION_SCHEMA.COLUMNS (TABLE_NAME nvarchar(128), COLUMN_NAME nvarchar(128), CHARACTER_MAXIMUM_LENGTH int);" +
            "INSERT INTO INFORMATION_SCHEMA.COLUMNS" +
            " SELECT m.name, p.name, CASE WHEN p.type LIKE '%char(%' THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS int) END" +
            " FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table';";

        /// <summary>処理を任せる SQLite の接続</summary>
        private readonly SqliteConnection _connection = new SqliteConnection();

        /// <summary>接続文字列</summary>
        private string _connectionString;

        /// <summary>データベース ファイルのパス</summary>
        private string _filePath;

        /// <summary>
        /// 処理を任せる SQLite の接続を取得します。
        /// </summary>
        internal SqliteConnection Inner
        {
            get { return _connection; }
        }

        /// <summary>
        /// 接続文字列を取得または設定します。
        /// </summary>
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value;
                _filePath = GetFilePath(value);
                var builder = new DbConnectionStringBuilder();
                builder["Data Source"] = _filePath;
                _connection.ConnectionString = builder.ConnectionString;
            }
        }

        /// <summary>データベース名</summary>
        public override string Database
        {
            get { return _connection.Database; }
        }

        /// <summary>データベース ファイルのパス</summary>
        public override string DataSource
        {
            get { return _filePath; }
        }

        /// <summary>サーバーのバージョン</summary>
        public override string ServerVersion
        {
            get { return _connection.ServerVersion; }
        }

        /// <summary>接続の状態</summary>
        public override ConnectionState State
        {
            get { return _connection.State; }
        }

        /// <summary>
        /// 接続文字列の Data Source をファイル パスにして返します。
        /// </summary>
        /// <param name="connectionString">接続文字列</param>
        /// <returns>データベース ファイルのパス</returns>
        internal static string GetFilePath(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object dataSource;
            builder.TryGetValue("Data Source", out dataSource);

            string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            string path = Convert.ToString(dataSource).Replace("|DataDirectory|", dataDirectory.TrimEnd('\\', '/') + "\\");

            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// 接続を開きます。
        /// </summary>
        public override void Open()
        {
            if (!File.Exists(_filePath))
            {
                throw new SqlCeException("The database file cannot be found. [ Data Source = " + _filePath + " ]");
            }

            _connection.Open();
            using (var command = new SqliteCommand(INFORMATION_SCHEMA_SQL, _connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 接続を閉じます。
        /// </summary>
        public override void Close()
        {
            _connection.Close();
        }

        /// <summary>
        /// データベースを変更します。
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
            _connection.ChangeDatabase(databaseName);
        }

        /// <summary>
        /// トランザクションを開始します。
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return _connection.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// この接続のコマンドを作成します。
        /// </summary>
        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(null, this);
        }

        /// <summary>
        /// 破棄します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _connection.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
