/*
 * SQL Server Compact 4.0 の代替品 (stand-in): SqlCeException。
 * 代替品がデータベース ファイルの有無を SQL Server Compact と同じく扱うときに投げる例外です。
 */
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// SQL Server Compact のエラー
    /// </summary>
    public sealed class SqlCeException : DbException
    {
        /// <summary>
        /// メッセージを指定して初期化します。
        /// </summary>
        /// <param name="message">エラー メッセージ</param>
        public SqlCeException(string message)
            : base(message)
        {
        }
    }
}
