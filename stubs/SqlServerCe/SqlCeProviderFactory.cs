/*
 * SQL Server Compact 4.0 の代替品 (stand-in): SqlCeProviderFactory。
 * App.config の DbProviderFactories に System.Data.SqlServerCe.4.0 として登録され、
 * 接続・パラメーター・データ アダプターを作ります。パラメーターは SQLite のものをそのまま使います。
 * SqlCeDataAdapter は SqlCeCommand を SelectCommand に取る DbDataAdapter です。
 */
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// SQL Server Compact のプロバイダー ファクトリ
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        /// <summary>
        /// DbProviderFactories が参照するインスタンス
        /// </summary>
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        /// <summary>
        /// 接続を作成します。
        /// </summary>
        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        /// <summary>
        /// パラメーターを作成します。
        /// </summary>
        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        /// <summary>
        /// データ アダプターを作成します。
        /// </summary>
        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlCeDataAdapter();
        }
    }

    /// <summary>
    /// SQL Server Compact のデータ アダプター (SqlCeCommand を SelectCommand に取れる DbDataAdapter)
    /// </summary>
    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
    }
}
