/*
 * Startup runs in a fixed order: load configuration and wording, claim a named mutex to refuse a
 * second instance, empty the page-image work folder, prepare the database, then show the main
 * window. A failure at any of these checks goes through ExitWithCriticalError, which shows a
 * dialog and requests shutdown, and startup then returns so no later step runs. The mutex is kept
 * in a field so it stays held for the life of the process. CreateDatabase runs the work-table
 * script only when the database file is newly created.
 */
using System;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using FaxReply.App_Code;
using FaxReply.Configuration;
using FaxReply.Configuration.App_Code;
using FaxReply.DataControl;
using FaxReply.Trace;
using FaxReply.Trace.App_Code;
using FaxReply.UI;
using FaxReply.UI.Controls.Dialogs;

namespace FaxReply
{
    /// <summary>
    /// App.xaml の相互作用ロジック (アプリケーションの起動)
    /// </summary>
    public partial class App : Application
    {
        /// <summary>２重起動を検出するミューテックスの名前</summary>
        private const string MUTEX_NAME = "FaxReply";

        /// <summary>ワーク テーブルを作成する SQL のファイル名 (App_Data 内)</summary>
        private const string CREATE_TABLE_SQL_FILE_NAME = "WRK_RECEIVESHEET.sql";

        /// <summary>２重起動検出用のミューテックス (終了まで保持する)</summary>
        private Mutex _mutex;

        /// <summary>
        /// 起動時の処理
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // 構成情報・ワーディングを読み込む
            Configurator.LoadError loadError = Configurator.Load();
            if (loadError != Configurator.LoadError.Success)
            {
                // A wording-file failure gets its own error ID; every other non-success result is
                // reported as SystemError.
                ExitWithCriticalError(loadError == Configurator.LoadError.FailedToReadWordingFile
                                          ? CriticalError.ID.FailedToReadWordingFile
                                          : CriticalError.ID.SystemError);
                // Shutdown does not end this method, so each failure branch returns to keep later
                // steps from running.
                return;
            }

            // ２重起動を確認する
            bool createdNew;
            // createdNew is false when a mutex with this name already exists, which is taken as
            // another running instance.
            _mutex = new Mutex(true, MUTEX_NAME, out createdNew);
            if (!createdNew)
            {
                ExitWithCriticalError(CriticalError.ID.ApplicationDupulication);
                return;
            }

            // 画像フォルダーを用意し、前回の文書のページ・サムネイルを消す
            CommonLib.Utility.MakeDir(Constant.PATH_DEFAULT_PIC_WORK_FOLDER);
            // The delete is tried only when the folder holds files; a failed delete is only traced
            // as a warning and startup goes on.
            if (Directory.GetFiles(Constant.PATH_DEFAULT_PIC_WORK_FOLDER).Length > 0
                && !CommonLib.Utility.DeleteFilesInDir(Constant.PATH_DEFAULT_PIC_WORK_FOLDER))
            {
                ApplicationTrace.Write(TraceEventType.Warning, TraceConstant.FAILED_TO_DELETE_FILES, Constant.PATH_DEFAULT_PIC_WORK_FOLDER);
            }

            // データベースを用意する
            try
            {
                // Initialize runs first because CreateDatabase executes its script through
                // DataAccess; an exception from either step is critical.
                DataAccess.Initialize();
                CreateDatabase();
            }
            catch (Exception ex)
            {
                ApplicationTrace.Write(TraceEventType.Critical, TraceConstant.FAILED_TO_INITIALIZE_DB, ex);
                ExitWithCriticalError(CriticalError.ID.SystemError);
                return;
            }

            new WindowMain().Show();
        }

        /// <summary>
        /// データベース ファイルがまだなければ作成し、ワーク テーブルを作ります。
        /// </summary>
        private static void CreateDatabase()
        {
            // The configured connection string is a format string whose placeholder is filled with
            // the password constant.
            string connectionString = string.Format(ConfigurationManager.ConnectionStrings["FaxReply"].ConnectionString, Constant.DB_PASSWORD);
            try
            {
                // Any SqlCeException here is taken to mean the database already exists, so the
                // table script runs only on first creation.
                new SqlCeEngine(connectionString).CreateDatabase();
            }
            catch (SqlCeException)
            {
                // 既にある
                return;
            }

            // An exception from reading or executing the script propagates to the catch in
            // Application_Startup.
            DataAccess.ExecuteSql(File.ReadAllText(ConfigConstant.RESOURCES_PATH + CREATE_TABLE_SQL_FILE_NAME));
        }

        /// <summary>
        /// クリティカル エラーを表示して終了します。
        /// </summary>
        private void ExitWithCriticalError(CriticalError.ID id)
        {
            new AppDialog().ShowCriticalErrorDialog(id);
            Shutdown();
        }
    }
}
