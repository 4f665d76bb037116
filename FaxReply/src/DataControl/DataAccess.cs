/*
 * Static data-access helper over an ADO.NET provider factory chosen from the "FaxReply" connection
 * string; Initialize must run first, because every connection, parameter and adapter comes from
 * the fields it sets. OpenCommand hands out a command bound to its own open connection and,
 * optionally, a transaction, and CloseCommand commits or rolls that back and disposes both. The
 * overloads that take no command open one, run the work, then commit on success or roll back on
 * any exception; the overloads given a command leave the transaction and closing to the caller.
 * SqlGetIndicateVal reads one WRK_RECEIVESHEET column directly through SQL Server CE types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using FaxReply.App_Code;
using FaxReply.Trace;

namespace FaxReply.DataControl
{
    public class DataAccess
    {
        /// <summary>
        /// Entry found by Initialize; its connection string is a format string whose {0} is filled
        /// in by CreateConnection.
        /// </summary>
        private static ConnectionStringSettings _settings;
        /// <summary>
        /// Null until Initialize runs, so creating a connection, parameter or adapter before then
        /// throws NullReferenceException.
        /// </summary>
        private static DbProviderFactory _dbFactory;
        private static bool _isInitialized;

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            // Cleared first so that if the lookup below throws, IsInitialized reports false rather
            // than keeping an earlier true.
            _isInitialized = false;
            // ToArray()[0] throws IndexOutOfRangeException when no connection string is named
            // "FaxReply"; if several match, the first in configuration order is used.
            _settings =
                ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().Where(
                    settings => settings.Name.Equals("FaxReply")).ToArray()[0];
            _dbFactory = DbProviderFactories.GetFactory(_settings.ProviderName);

            _isInitialized = true;
        }

        public static bool IsInitialized()
        {
            return _isInitialized;
        }

        public static IDbCommand CreateCommand()
        {
            // The connection is created but not opened; the caller must open it before executing
            // and dispose it afterwards.
            IDbConnection conn = CreateConnection();
            IDbCommand command = conn.CreateCommand();

            command.Connection = conn;
            // A missing CommandTimeout setting converts to 0, while a non-numeric one throws
            // FormatException here.
            command.CommandTimeout = Convert.ToInt32(ConfigurationManager.AppSettings["CommandTimeout"]);

            return command;
        }
        public static IDbDataParameter CreateParameter(string parameterName, DbType dbType, int size, object value)
        {
            IDbDataParameter parameter = CreateParameter();

            parameter.ParameterName = parameterName;
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Value = value;

            return parameter;
        }

        /// <returns>nullだったら例外（異常な値）</returns>
        public static IDbCommand OpenCommand(bool beginTrans)
        {
            return OpenCommand(beginTrans, IsolationLevel.Serializable);
        }

        /// <returns>nullだったら例外（異常な値）</returns>
        public static IDbCommand OpenCommand(bool beginTrans, IsolationLevel isolationLevel)
        {
            IDbConnection conn = CreateConnection();

            // Only SqlCeException from Open is caught and turned into a null return after a
            // Critical log entry; any other exception propagates to the caller.
            try
            {
                conn.Open();
            }
            catch (SqlCeException e)
            {
                ApplicationTrace.Write(TraceEventType.Critical, e);
                return null;
            }

            try
            {
                // With beginTrans false the command carries no transaction, so CloseCommand will
                // only close and dispose it.
                IDbTransaction trans = beginTrans ? conn.BeginTransaction(isolationLevel) : null;
                IDbCommand command = conn.CreateCommand();

                command.Connection = conn;
                command.Transaction = trans;
                command.CommandTimeout = Convert.ToInt32(ConfigurationManager.AppSettings["CommandTimeout"]);

                return command;
            }
            catch
            {
                // If starting the transaction or creating the command fails, the connection opened
                // above is closed and disposed here, and the original exception is rethrown.
                conn.Close();
                conn.Dispose();
                throw;
            }
        }

        public static void CloseCommand(IDbCommand cmd, bool isCommit)
        {
            try
            {
                // isCommit has no effect when the command carries no transaction.
                if (cmd.Transaction != null)
                {
                    if (isCommit)
                    {
                        cmd.Transaction.Commit();
                    }
                    else
                    {
                        cmd.Transaction.Rollback();
                    }
                }
            }
            finally
            {
                // Runs even when Commit or Rollback throws, so the connection and command are
                // always disposed while that exception still propagates.
                if (cmd.Connection != null)
                {
                    cmd.Connection.Close();
                    cmd.Connection.Dispose();
                }

                cmd.Dispose();
            }
        }

        /// <param name="sql">SQL文</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSql(string sql)
        {
            return ExecuteSqls(new[] {sql});
        }

        /// <param name="sql">SQL文</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSql(string sql, IEnumerable<IDbDataParameter> parameters)
        {
            string[] sqls = new[] {sql};

            return ExecuteSqls(sqls, new[] {parameters});
        }

        /// <param name="sql">SQL文</param>
        /// <param name="parameters">パラメータ</param>
        /// <param name="cmd">IDbCommand</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSql(string sql, IEnumerable<IDbDataParameter> parameters, IDbCommand cmd)
        {
            var sqls = new[] { sql };

            // Runs on the caller's command and transaction; nothing is committed or closed here.
            return ExecuteSqls(sqls, new[] { parameters }, cmd);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="cmd">IDbCommand</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSql(string sql, IDbCommand cmd)
        {
            // Resolves to ExecuteSqls(sqls, cmd), which does not clear cmd.Parameters, so
            // parameters already on the command stay attached.
            return ExecuteSqls(new[] { sql }, cmd);
        }

        /// <param name="sqls">(SQL文の配列)</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSqls(IEnumerable<string> sqls)
        {
            // An empty array of parameter sets means every statement runs with no parameters.
            return ExecuteSqls(sqls, new IEnumerable<IDbDataParameter>[] { });
        }

        /// <param name="sqls">(SQL文の配列)</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSqls(IEnumerable<string> sqls, IEnumerable<IEnumerable<IDbDataParameter>> parameters)
        {
            int ret = 0;
            // One Serializable transaction covers all statements, so they commit together or, if
            // any throws, are rolled back together.
            IDbCommand cmd = OpenCommand(true);

            try
            {
                ret = ExecuteSqls(sqls, parameters, cmd);

                CloseCommand(cmd, true);
            }
            catch
            {
                CloseCommand(cmd, false);
                throw;
            }

            return ret;
        }

        /// <param name="sqls">SQL文の配列</param>
        /// <param name="parameters">パラメータ</param>
        /// <param name="cmd">IDbCommand</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSqls(IEnumerable<string> sqls, IEnumerable<IEnumerable<IDbDataParameter>> parameters,
                                      IDbCommand cmd)
        {
            int ret = 0;
            int i = 0;
            // Materialized so each set can be matched by position with the statement at the same
            // index.
            IEnumerable<IDbDataParameter>[] paramArray = parameters.ToArray();

            foreach (string sql in sqls)
            {
                // Cleared per statement so one statement's parameters never carry over into the
                // next.
                cmd.Parameters.Clear();

                // Statements past the last parameter set run with no parameters, and extra sets
                // are ignored; for example, three statements with two sets run the third with
                // none.
                if (i <= paramArray.Length - 1)
                {
                    IEnumerable<IDbDataParameter> param = paramArray[i];
                    foreach (IDbDataParameter p in param)
                    {
                        cmd.Parameters.Add(p);
                    }
                }
                // Affected-row counts are summed across statements; for example, 2 rows updated
                // then 3 inserted return 5.
                ret += ExecuteSql(sql, cmd);

                i++;
            }

            return ret;
        }

        /// <param name="sqls">(SQL文の配列)</param>
        /// <param name="cmd">IDbCommand</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteSqls(IEnumerable<string> sqls, IDbCommand cmd)
        {
            int ret = 0;

            foreach (string sql in sqls)
            {
                try
                {
                    // Reset before every statement, overriding any timeout already set on a
                    // caller-supplied command.
                    cmd.CommandTimeout = Convert.ToInt32(ConfigurationManager.AppSettings["CommandTimeout"]);
                    cmd.CommandText = sql;
                    ret += cmd.ExecuteNonQuery();

                    // Logged only after success and at Information level, so the line is dropped
                    // when information logging is off.
                    ApplicationTrace.Write("Executed SQL: " + sql);
                }
                catch (Exception e)
                {
                    // The failing statement is logged as Error and rethrown, so later statements
                    // in the sequence never run.
                    ApplicationTrace.Write(TraceEventType.Error, e);
                    throw;
                }
            }

            return ret;
        }

        /// <param name="procedureName">ストアドプロシージャ名</param>
        public static void ExecuteProcedure(string procedureName)
        {
            ExecuteProcedure(procedureName, new IDbDataParameter[] {});
        }

        /// <param name="procedureName">ストアドプロシージャ名</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns>Dictionary (Key: パラメータ名、Value: OUTPUTの場合はそのパラメータの値)</returns>
        public static IDictionary<string, object> ExecuteProcedure(string procedureName,
                                                                   IEnumerable<IDbDataParameter> parameters)
        {
            // Runs in its own Serializable transaction, which commits only after execution and
            // output read-back both succeed.
            IDbCommand cmd = OpenCommand(true);

            try
            {
                Dictionary<string, object> outputValues = new Dictionary<string, object>();

                foreach (IDbDataParameter p in parameters)
                {
                    cmd.Parameters.Add(p);

                    // Output, InputOutput and ReturnValue parameters are recorded by name with
                    // their pre-call value; a duplicate name makes Add throw, which rolls the
                    // transaction back.
                    if (p.Direction != ParameterDirection.Input)
                    {
                        outputValues.Add(p.ParameterName, p.Value);
                    }
                }

                try
                {
                    ApplicationTrace.Write("実行ストアド名: " + procedureName);

                    // StoredProcedure makes the provider treat CommandText as a procedure name
                    // rather than SQL text.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = procedureName;
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    ApplicationTrace.Write(TraceEventType.Error, e);
                    throw;
                }

                // Keys are copied with ToList because assigning through the indexer while
                // enumerating Keys directly would invalidate the enumerator.
                foreach (string name in outputValues.Keys.ToList())
                {
                    // Read back from the command's parameter collection after execution, which is
                    // where the provider places output values.
                    outputValues[name] = ((IDbDataParameter)cmd.Parameters[name]).Value;
                }

                CloseCommand(cmd, true);

                return outputValues;
            }
            catch
            {
                CloseCommand(cmd, false);
                throw;
            }
        }

        /// <param name="sql">SQL文</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql)
        {
            return ReadTable(sql, IsolationLevel.Serializable);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="cmd">IDbCommand</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql, IDbCommand cmd)
        {
            // The isolation level is unused on this path because the caller's command is used and
            // no transaction is opened.
            return ReadTable(sql, IsolationLevel.Serializable, new IDbDataParameter[] { }, cmd);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="isolationLevel">IsolationLevel</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql, IsolationLevel isolationLevel)
        {
            return ReadTable(sql, isolationLevel, new IDbDataParameter[] {}, null);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql, IEnumerable<IDbDataParameter> parameters)
        {
            return ReadTable(sql, IsolationLevel.Serializable, parameters, null);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="isolationLevel">IsolationLevel</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql, IsolationLevel isolationLevel,
                                          IEnumerable<IDbDataParameter> parameters)
        {
            return ReadTable(sql, isolationLevel, parameters, null);
        }

        /// <param name="sql">SQL文</param>
        /// <param name="isolationLevel">IsolationLevel</param>
        /// <param name="parameters">パラメータ</param>
        /// <param name="cmdIn">IDbCommand</param>
        /// <returns>読み込んだテーブル</returns>
        public static DataTable ReadTable(string sql, IsolationLevel isolationLevel,
                                          IEnumerable<IDbDataParameter> parameters, IDbCommand cmdIn)
        {
            IDbCommand cmd = cmdIn;
            // This method owns the command only when none was supplied; cmdIn == null is checked
            // again below to decide whether to close it.
            if (cmd == null)
            {
                cmd = OpenCommand(true, isolationLevel);
            }

            try
            {
                // Parameters are appended without clearing, so any already on a caller's command
                // remain.
                foreach (IDbDataParameter p in parameters)
                {
                    cmd.Parameters.Add(p);
                }

                DataSet ds = new DataSet();

                try
                {
                    cmd.CommandText = sql;

                    IDbDataAdapter adapter = CreateDataAdapter();
                    adapter.SelectCommand = cmd;

                    // Fill uses cmd as the SelectCommand; since the connection is already open,
                    // the adapter leaves it open for CloseCommand to handle.
                    adapter.Fill(ds);
                    ApplicationTrace.Write("Executed SQL: " + sql);
                }
                catch (Exception e)
                {
                    ApplicationTrace.Write(TraceEventType.Error, e);
                    throw;
                }

                if (cmdIn == null)
                {
                    CloseCommand(cmd, true);
                }

                // Only the first result set is returned, or null when the statement produced none.
                return ds.Tables.Count > 0 ? ds.Tables[0] : null;
            }
            catch
            {
                // On failure a command opened here is rolled back and disposed, while a caller's
                // command is left for the caller to roll back.
                if (cmdIn == null)
                {
                    CloseCommand(cmd, false);
                }
                throw;
            }
        }

        #region Specialized Methods

        protected static IDbConnection CreateConnection()
        {
            DbConnection conn = _dbFactory.CreateConnection();
            // String.Format fills {0} in the configured string, so any other literal braces in it
            // must be doubled or Format throws FormatException.
            conn.ConnectionString = String.Format(_settings.ConnectionString, "<DB_PASSWORD>");

            return conn;
        }

        protected static IDbDataParameter CreateParameter()
        {
            return _dbFactory.CreateParameter();
        }

        protected static IDbDataAdapter CreateDataAdapter()
        {
            return _dbFactory.CreateDataAdapter();
        }

        /// <summary>
        /// Returns true with the column value in val, or false if anything throws; the table and
        /// key column are fixed and only the selected column varies.
        /// </summary>
        public static Boolean SqlGetIndicateVal(long pageID, string columnName, ref string val)
        {
            StringBuilder sb = null;

            try
            {
                sb = new StringBuilder(500);

                sb.Append("SELECT [");
                // A column name cannot be a parameter, so it is bracket-quoted with each ']'
                // doubled to keep it a single identifier; for example, a]b becomes [a]]b].
                sb.Append(columnName.Replace("]", "]]"));

                sb.Append("] FROM WRK_RECEIVESHEET WHERE PAGE_NO = @pageNo");

                // Reset before the query, so a page with no row leaves val empty; a null
                // columnName throws earlier, leaving the caller's value in place.
                val = "";

                // The cast requires the factory to produce a SqlCeConnection; with any other
                // provider it throws InvalidCastException and the method returns false.
                using (SqlCeConnection sqlConnection = (SqlCeConnection)CreateConnection())
                {
                    sqlConnection.Open();

                    SqlCeCommand sqlCmd = new SqlCeCommand(sb.ToString(), sqlConnection);
                    sqlCmd.Parameters.AddWithValue("@pageNo", pageID);

                    SqlCeDataReader dr = sqlCmd.ExecuteReader();

                    // If several rows share the page number, the last row read wins.
                    while (dr.Read())
                    {
                        // A NULL column yields an empty string, since DBNull.ToString returns
                        // String.Empty.
                        val = dr[columnName].ToString();
                    }

                    dr.Close();
                    sqlCmd.Dispose();

                    sqlConnection.Close();
                }

                return true;
            }
            catch
            {
                // Open, cast and query failures are all reported only as false, and nothing is
                // logged.
                return false;
            }

        }

        #endregion
    }
}
