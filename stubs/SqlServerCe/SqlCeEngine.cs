/*
 * SQL Server Compact 4.0 の代替品 (stand-in): SqlCeEngine。
 * CreateDatabase は接続文字列の Data Source に空の SQLite データベースを作ります。
 * SQL Server Compact と同じく、ファイルが既にあれば SqlCeException を投げます。
 */
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// SQL Server Compact のデータベース エンジン
    /// </summary>
    public sealed class SqlCeEngine
    {
        /// <summary>接続文字列</summary>
        private readonly string _connectionString;

        /// <summary>
        /// 接続文字列を指定して初期化します。
        /// </summary>
        /// <param name="connectionString">接続文字列</param>
        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// データベース ファイルを作成します。
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.GetFilePath(_connectionString);
            if (File.Exists(path))
            {
                throw new SqlCeException("File already exists. [ File name = " + path + " ]");
            }

            SqliteConnection.CreateFile(path);
        }
    }
}
