/*
 * Builds SQL text for SELECT, COUNT, MAX, DELETE, INSERT and UPDATE by joining strings, and runs
 * it through DataAccess.ReadTable or DataAccess.ExecuteSql. Each Get...Sql method only builds
 * text, and its companion passes that text to DataAccess, reading the first result row where one
 * value is needed. Table and column names go into the SQL as given. Only the INSERT and UPDATE
 * values have their quotes doubled. A static copy of the column metadata table is loaded during
 * type initialization and searched in memory for column lengths.
 */
using FaxReply.Configuration;
using FaxReply.DataControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace FaxReply.App_Code
{
    /// <summary>
    /// データベースを操作するユーティリティクラスです。
    /// </summary>
    public sealed class DataUtility
    {
        /// <summary>
        /// Loaded with a SELECT * through GetSelectAllTable while the type initializes, and never
        /// refreshed, so GetColumnMaxLength does not see schema changes made after that. If this
        /// read throws, the type cannot initialize and every member of the class fails.
        /// </summary>
        private static readonly DataTable _infoSchemaColumns =
           GetSelectAllTable(Configurator.DB.INFO_SCHEMA_COLUMNS.ToString());
        /// <summary>
        /// SELECT文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="columnNames">対象となるテーブルのカラムの名称一覧</param>
        /// <returns>SELECT文 は string</returns>
        public static string GetSelectAllSql(string tableName, params string[] columnNames)
        {
            return GetSelectAllSql(tableName, -1, columnNames);//top は -1 で取得するすべてのデータの数。
        }

        /// <summary>
        /// SELECT文を作成して返します。上位の件数を指定できます。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="top">上位の件数</param>
        /// <param name="columnNames">対象となるテーブルのカラムの名称一覧</param>
        /// <returns>SELECT文 は string</returns>
        public static string GetSelectAllSql(string tableName, int top, params string[] columnNames)
        {

            if (columnNames.Length <= 0)// ColumnNamesが 空の時は、SELECT * とする。
            {
                columnNames = new string[] { "*" };
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" SELECT ");

            // Only values above -1 add TOP, so any negative omits it. Zero gives TOP (0), which
            // returns no rows.
            if (top > -1)
            {
                sb.Append(" TOP (").Append(top.ToString()).AppendLine(") ");
            }

            foreach (string columnName in columnNames)
            {
                // Each column is prefixed with the table alias A. Any column other than a star
                // also gets a quoted alias equal to its own text, so the DataTable column carries
                // exactly the name that was passed.
                sb.Append(" A.").Append(columnName);
                // The star check trims the name, so " * " also skips the alias, while the emitted
                // text keeps the spaces.
                if (!columnName.Trim().Equals("*"))
                {
                    sb.Append(" AS \"").Append(columnName).Append("\"");
                }
                // The comma is written after the line break, so it opens the next item's line. The
                // comma after the last item is removed below.
                sb.AppendLine().Append(",");
            }
            // Drops the trailing comma. For example, {"ID","NAME"} becomes A.ID AS "ID", line
            // break, ",", A.NAME AS "NAME", line break, which is followed directly by FROM.
            sb.Remove(sb.Length - 1, 1);

            sb.AppendLine(" FROM ");
            sb.Append(tableName).AppendLine(" A ");

            return sb.ToString();
        }

        /// <summary>
        /// カウント(指定したテーブル)のSELECT文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="alias">カウントしたい際の別名</param>
        /// <returns>SELECT文 は string</returns>
        public static string GetCountAllSql(string tableName, string alias)
        {
            // {0} is the table and {1} the quoted result alias. COUNT(1) counts every row, and the
            // aggregate always yields exactly one row.
            string sql = @" SELECT
                                COUNT(1) AS ""{1}""
                            FROM
                                {0} A
                          ";
            return string.Format(sql, tableName, alias);
        }

        /// <summary>
        /// 基準列の最大値(指定したテーブル)のSELECT文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="columnName">基準となる列の名称</param>
        /// <returns>SELECT文 は string</returns>
        public static string GetMaxAllSql(string tableName, string columnName)
        {
            // The column name serves both as the MAX argument and as the result alias, so
            // GetMaxAll can read the value back under the same name.
            string sql = @" SELECT
                                MAX(A.{1}) AS ""{1}""
                            FROM
                                {0} A
                          ";
            return string.Format(sql, tableName, columnName);
        }

        /// <summary>
        /// 指定したテーブルのSELECT文に合致する結果を表現する(DataTable)オブジェクトを作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="columnNames">対象となるテーブルのカラムの名称一覧</param>
        /// <returns>SELECT文 に合致する結果を表現する(DataTable)オブジェクト</returns>
        public static DataTable GetSelectAllTable(string tableName, params string[] columnNames)
        {
            return DataAccess.ReadTable(GetSelectAllSql(tableName, columnNames));
        }

        /// <summary>
        /// 指定したテーブルのSELECT文に合致する結果を表現する(DataTable)オブジェクトを作成して返します。上位の件数を指定できます。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="top">上位の件数</param>
        /// <param name="columnNames">対象となるテーブルのカラムの名称一覧</param>
        /// <returns>SELECT文 に合致する結果を表現する(DataTable)オブジェクト</returns>
        public static DataTable GetSelectAllTable(string tableName, int top, params string[] columnNames)
        {
            return DataAccess.ReadTable(GetSelectAllSql(tableName, top, columnNames));
        }

        /// <summary>
        /// 指定したテーブルのデータ件数を返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <returns>データの件数</returns>
        public static int GetCountAll(string tableName)
        {
            int i = 0;

            // The alias "CNT" passed here must match the key read on the next line.
            using (DataTable table = DataAccess.ReadTable(GetCountAllSql(tableName, "CNT")))
            {
                i = Convert.ToInt32(table.Rows[0]["CNT"].ToString());
            }

            return i;
        }

        /// <summary>
        /// 指定したテーブルの指定された列の最大値を返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <returns>最大値</returns>
        public static int GetMaxAll(string tableName, string columnName)
        {
            int i = 0;

            using (DataTable table = DataAccess.ReadTable(GetMaxAllSql(tableName, columnName)))
            {
                // On an empty table or an all-NULL column, MAX yields NULL, and a non-integer
                // maximum such as a decimal or date does not parse either. In those cases TryParse
                // fails and leaves i at 0.
                int.TryParse(table.Rows[0][columnName].ToString(), out i);
            }

            return i;
        }

        /// <summary>
        /// 指定したテーブル、対象列のデータベースの最大文字の値を返します。
        /// </summary>
        public static int GetColumnMaxLength(string tableName, string columnName)
        {
            int i = 0;

            // Only the trimmed table name and column name are compared, using case-sensitive
            // Equals, so tables of the same name in different schemas all match. The query is
            // deferred and runs in the loop below.
            var strFind = from dataRow in _infoSchemaColumns.AsEnumerable()
                    where dataRow[Configurator.DB.INFO_SCHEMA_COLUMNS.TABLE_NAME].ToString().Trim().Equals(tableName.Trim()) &&
                          dataRow[Configurator.DB.INFO_SCHEMA_COLUMNS.COLUMN_NAME].ToString().Trim().Equals(columnName.Trim())
                    select dataRow[Configurator.DB.INFO_SCHEMA_COLUMNS.CHARACTER_MAXIMUM_LENGTH].ToString();

            foreach (string str in strFind)
            {
                // Only the first match is used. With no match, or a length that does not parse
                // (such as NULL for non-character columns), the method returns 0.
                int.TryParse(str, out i);
                break;
            }

            return i;
        }

        /// <summary>
        /// 指定したテーブルのDELETE文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <returns>DELETE文 は string</returns>
        public static string GetDeleteAllSql(string tableName)
        {
            // With no WHERE clause, this deletes every row in the table.
            string sql = @" DELETE FROM {0} ";
            return string.Format(sql, tableName);
        }

        /// <summary>
        /// 指定したテーブルのINSERT_String文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="values">対象となるテーブルのカラムの値</param>
        /// <returns>表に挿入する文字列。　は string</returns>
        public static string GetInsertStrSql(string tableName, IEnumerable<string> columnNames, IEnumerable<string> values)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(" INSERT ");
            // The table and column names are written verbatim, so callers must supply valid
            // identifiers.
            sb.Append(" INTO ").AppendLine(tableName);
            sb.AppendLine(" ( ");
            foreach (string columnName in columnNames)
            {
                sb.AppendLine(columnName);
                sb.Append(",");
            }
            // Removes the comma left after the last column name, in the same way as the SELECT
            // builder.
            sb.Remove(sb.Length - 1, 1);
            sb.AppendLine(" ) ");
            sb.AppendLine(" VALUES ");
            sb.AppendLine(" ( ");
            foreach (string value in values)
            {
                // Every value becomes a quoted string literal, leaving the database to convert it
                // to the column type. A null value appends nothing, so it is stored as '' rather
                // than NULL. Values pair with columns by position only.
                sb.Append(" '").Append(EscapeSqlValue(value)).Append("',");
            }
            sb.Remove(sb.Length - 1, 1);
            sb.AppendLine(" ) ");

            return sb.ToString();
        }

        /// <summary>
        /// 指定したテーブルのUPDATE_String文を作成して返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="values">対象となるテーブルのカラムの値</param>
        /// <returns>表に挿入する文字列。　は string</returns>
        public static string GetUpdateAllStrSql(string tableName, IEnumerable<string> columnNames, IEnumerable<string> values)
        {
            StringBuilder sb = new StringBuilder();

            // Both sequences are copied to arrays so that columns and values can be paired by
            // index.
            string[] columns = columnNames.ToArray();
            string[] vals = values.ToArray();

            sb.Append(" UPDATE ").AppendLine(tableName);
            sb.AppendLine(" SET ");
            // The loop runs over the columns. A shorter value list makes vals[i] throw, and extra
            // values are ignored.
            for (int i = 0; i < columns.Length; i++)
            {
                sb.Append(columns[i]).Append(" = '").Append(EscapeSqlValue(vals[i])).Append("',");
            }
            // No WHERE clause is added, so every row is updated. For example, columns {"A","B"}
            // with values {"x","it's"} give A = 'x',B = 'it''s'.
            sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// 指定したテーブルの中身を削除し、表の行数を返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteDeleteAll(string tableName)
        {
            return DataAccess.ExecuteSql(GetDeleteAllSql(tableName));
        }

        /// <summary>
        /// 指定したテーブルに指定した文字列を挿入し、表の行数を返します。　
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="values">対象となるテーブルのカラムの値一覧</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteInsertStr(string tableName, IEnumerable<string> columnNames, IEnumerable<string> values)
        {
            return DataAccess.ExecuteSql(GetInsertStrSql(tableName, columnNames, values));
        }

        /// <summary>
        /// 指定したテーブルの内容を指定した文字列でUpdateを行い、
        /// 表の行数を返します。
        /// </summary>
        /// <param name="tableName">対象となるテーブルの名称</param>
        /// <param name="values">対象となるテーブルのカラムの値一覧</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteUpdateAllStr(string tableName, IEnumerable<string> columnNames, IEnumerable<string> values)
        {
            return DataAccess.ExecuteSql(GetUpdateAllStrSql(tableName, columnNames, values));
        }

        /// <summary>
        /// 文字列リテラル内で使用できるよう、単一引用符をエスケープします。
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps the value inside its literal. For example, it's
            // becomes it''s, and null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
