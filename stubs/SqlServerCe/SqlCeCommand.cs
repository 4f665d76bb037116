/*
 * SQL Server Compact 4.0 の代替品 (stand-in): SqlCeCommand、SqlCeParameterCollection、SqlCeDataReader。
 * 処理は Mono.Data.Sqlite の SqliteCommand に任せます。パラメーターはプログラムが書くとおり @ 付きの名前で、
 * SQLite もそのまま受け付けます。CommandTimeout は SQL Server Compact と同じく 0 だけを受け付けます。
 */
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// SQL Server Compact のコマンド
    /// </summary>
    public sealed class SqlCeCommand : DbCommand
    {
        /// <summary>処理を任せる SQLite のコマンド</summary>
        private readonly SqliteCommand _command;

        /// <summary>接続</summary>
        private SqlCeConnection _connection;

        /// <summary>
        /// SQL と接続を指定して初期化します。
        /// </summary>
        /// <param name="commandText">SQL</param>
        /// <param name="connection">接続</param>
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            _command = new SqliteCommand(commandText);
            DbConnection = connection;
        }

        /// <summary>パラメーター</summary>
        public new SqlCeParameterCollection Parameters
        {
            get { return new SqlCeParameterCollection(_command.Parameters); }
        }

        /// <summary>SQL</summary>
        public override string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        /// <summary>タイムアウト (SQL Server Compact は 0 のみ)</summary>
        public override int CommandTimeout
        {
            get { return 0; }
            set
            {
                if (value != 0)
                {
                    throw new ArgumentException("SQL Server Compact does not support CommandTimeout values other than 0.");
                }
            }
        }

        /// <summary>コマンドの種類</summary>
        public override CommandType CommandType
        {
            get { return _command.CommandType; }
            set { _command.CommandType = value; }
        }

        /// <summary>デザイナーに表示するか否か</summary>
        public override bool DesignTimeVisible
        {
            get { return _command.DesignTimeVisible; }
            set { _command.DesignTimeVisible = value; }
        }

        /// <summary>更新結果の反映方法</summary>
        public override UpdateRowSource UpdatedRowSource
        {
            get { return _command.UpdatedRowSource; }
            set { _command.UpdatedRowSource = value; }
        }

        /// <summary>接続</summary>
        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (SqlCeConnection)value;
                _command.Connection = (_connection == null) ? null : _connection.Inner;
            }
        }

        /// <summary>パラメーター</summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get { return _command.Parameters; }
        }

        /// <summary>トランザクション</summary>
        protected override DbTransaction DbTransaction
        {
            get { return _command.Transaction; }
            set { _command.Transaction = (SqliteTransaction)value; }
        }

        /// <summary>
        /// 結果を読むリーダーを返します。
        /// </summary>
        public new SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(_command.ExecuteReader());
        }

        /// <summary>
        /// 実行を取り消します。
        /// </summary>
        public override void Cancel()
        {
            _command.Cancel();
        }

        /// <summary>
        /// パラメーターを作成します。
        /// </summary>
        protected override DbParameter CreateDbParameter()
        {
            return _command.CreateParameter();
        }

        /// <summary>
        /// 結果を読むリーダーを返します。
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _command.ExecuteReader(behavior);
        }

        /// <summary>
        /// 実行し、影響を受けた行数を返します。
        /// </summary>
        public override int ExecuteNonQuery()
        {
            return _command.ExecuteNonQuery();
        }

        /// <summary>
        /// 実行し、最初の行の最初の列を返します。
        /// </summary>
        public override object ExecuteScalar()
        {
            return _command.ExecuteScalar();
        }

        /// <summary>
        /// 準備します。
        /// </summary>
        public override void Prepare()
        {
            _command.Prepare();
        }

        /// <summary>
        /// 破棄します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _command.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// SQL Server Compact のパラメーター一覧
    /// </summary>
    public sealed class SqlCeParameterCollection
    {
        /// <summary>処理を任せる SQLite のパラメーター一覧</summary>
        private readonly SqliteParameterCollection _parameters;

        /// <summary>
        /// SQLite のパラメーター一覧を包みます。
        /// </summary>
        internal SqlCeParameterCollection(SqliteParameterCollection parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// 名前と値を指定してパラメーターを追加します。
        /// </summary>
        /// <param name="parameterName">パラメーター名 (@ 付き)</param>
        /// <param name="value">値</param>
        /// <returns>追加したパラメーター</returns>
        public DbParameter AddWithValue(string parameterName, object value)
        {
            return _parameters.AddWithValue(parameterName, value);
        }
    }

    /// <summary>
    /// SQL Server Compact のデータ リーダー
    /// </summary>
    public sealed class SqlCeDataReader
    {
        /// <summary>処理を任せる SQLite のリーダー</summary>
        private readonly DbDataReader _reader;

        /// <summary>
        /// SQLite のリーダーを包みます。
        /// </summary>
        internal SqlCeDataReader(DbDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// 列名を指定して現在の行の値を取得します。
        /// </summary>
        public object this[string name]
        {
            get { return _reader[name]; }
        }

        /// <summary>
        /// 次の行に進みます。
        /// </summary>
        /// <returns>行があれば true</returns>
        public bool Read()
        {
            return _reader.Read();
        }

        /// <summary>
        /// 閉じます。
        /// </summary>
        public void Close()
        {
            _reader.Close();
        }
    }
}
