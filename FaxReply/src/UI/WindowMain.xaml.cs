/*
 * Loads a document named on the command line into the editing page. On load, the file name is
 * checked and its first eight hex digits become a server IP; the file is copied into the picture
 * folder and the first tif found there is handed to a split thread. The split callback lists the
 * split pages, builds sheet records and starts a resize thread, whose callback fills the database
 * and starts the PageTop page. Any failure raises the AppCriticalError routed event, whose handler
 * shows the error, stops both worker threads and ends the process. Closing or unloading the window
 * also stops them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using WPFControlLib;
using CommonLib;
using WPFCommonLib;
using System.Threading;

using FaxReply.App_Code;
using FaxReply.App_Data;
using FaxReply.DataControl;
using FaxReply.UI.Controls;
using FaxReply.UI.App_Code;
using FaxReply.UI.Controls.Dialogs;
using FaxReply.Configuration;
using FaxReply.Configuration.App_Code;
using FaxReply.Trace.App_Code;

namespace FaxReply.UI
{
    /// <summary>
    /// WindowMain.xaml に対する相互作用ロジック
    /// </summary>
    public partial class WindowMain : WindowBase
    {
        #region Variables

        private string _insertString;
        private bool _isShowPrintDlg;
        /// <summary>
        /// Created on the UI thread once splitting finishes. Its completion callback checks its
        /// cancel flag, and StopPrivateThreads cancels it, waits for it and clears the field.
        /// </summary>
        private FaxReply.ImageProcessing.ResizeControlThread _resizeControlThread;
        /// <summary>
        /// Created by StartToSplitDocument; StopPrivateThreads cancels, waits for and clears it in
        /// the same way.
        /// </summary>
        private FaxReply.ImageProcessing.SplitThread _splitThread;
        /// <summary>
        /// Created only when the work queued by ShowProgress runs, so code that touches it may find
        /// it still null.
        /// </summary>
        ProgressDialog pd;
        
        #endregion

        #region Properties

        //挿入用のデータを保持します
        public string InsertString
        {
            get { return _insertString;}
            set { _insertString = value;}
        }

        //印刷ダイアログを表示するかどうか
        public bool IsShowPrintDlg
        {
            get { return _isShowPrintDlg; }
            set { _isShowPrintDlg = value; }
        }
        #endregion




        #region Constructors
        /// <summary>
        /// The handler is added on the window itself, so AppCriticalError events raised here, or
        /// bubbling up from child elements, all reach AppCriticalErrorEventHandler.
        /// </summary>
        public WindowMain()
        {
            Trace.ApplicationTrace.StartFunction(System.Reflection.MethodInfo.GetCurrentMethod());

            InitializeComponent();

            // ルーティングイベントハンドラ追加
            AddHandler(AppCriticalErrorEvent, new RoutedEventHandler(AppCriticalErrorEventHandler));

            Trace.ApplicationTrace.EndFunction(System.Reflection.MethodInfo.GetCurrentMethod());
        }
        #endregion

        #region Eventhandlers

        //起動直後の復元用の処理を追加します
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Only queues the dialog at Input priority, so it is created after this handler has
            // returned and the controls below have been set up.
            ShowProgress();

            Trace.ApplicationTrace.StartFunction(System.Reflection.MethodInfo.GetCurrentMethod());

            this.InitControls();

            // The result is ignored because every failure path inside has already raised the
            // critical error event.
            StartRunningUpDocumentData();

            Trace.ApplicationTrace.EndFunction(System.Reflection.MethodInfo.GetCurrentMethod());
        }

        private void MenuFileExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MenuOptionVersion_Click(object sender, RoutedEventArgs e)
        {
            VersionDialog dlg = new VersionDialog();
            dlg.ShowDialog();
        }

        private void MenuOptionHelp_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help file named in the configuration, with no parent window.
            System.Windows.Forms.Help.ShowHelp(null, ConfigConstant.HELP_FILE_NAME);
        }
        #endregion

        #region Privates/Protecteds

        /// <summary>
        /// The dialog is advanced twice, once when splitting ends and once when resizing ends.
        /// </summary>
        private void ShowProgress()
        {
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                pd = new ProgressDialog(2);
                pd.Owner = this;
                pd.ShowStartUpWaiting(Configurator.Wording.GetWording(WordingID.MSG_INFO_WAIT_A_MOMENT));
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>
        /// Posted to the UI dispatcher so it can be called from any thread; the null check covers a
        /// dialog that has not been created yet.
        /// </summary>
        private void AdvanceProgress()
        {
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (pd != null)
                {
                    pd.UpdateProgressBar();
                }
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>
        /// Runs the synchronous part of startup: read and check the command-line file, store the
        /// derived server IP, copy the file, find the tif and start splitting. Each failure has
        /// already raised the critical error event when false is returned, and true only means the
        /// split thread was started.
        /// </summary>
        private bool StartRunningUpDocumentData()
        {
            string server_ip = "";
            string document_path = "";

            if (!this.GetDocumentParam(ref server_ip, ref document_path))
            {
                return false;
            }

            Configurator.App.IP.Data = server_ip;

            try
            {
                // Copies into the default picture folder under a fixed name, overwriting any
                // earlier copy. A copy exception is reported as a communication error.
                File.Copy(document_path, FaxReply.App_Code.Constant.PATH_DEFAULT_PIC_FOLDER + "\\" + FaxReply.App_Code.Constant.DEFAULT_DOWNLOAD_FILE_NAME, true);              
            }
            catch (Exception ex)
            {
                Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, ex);
                this.RaiseAppCriticalErrorEvent( FaxReply.App_Code.CriticalError.ID.CommunicationError );
                return false;
            }

            // The pattern is built from the lowercase name of the tif image type, giving "*.tif";
            // only the first file returned is split.
            string[] insert_file = Directory.GetFiles(CommonLib.Utility.CorrectFolderPath(FaxReply.App_Code.Constant.PATH_DEFAULT_PIC_FOLDER), string.Format("*.{0}", ImageType.tif.ToString().ToLower()));

            if (insert_file.Length > 0)
            {
                Trace.ApplicationTrace.Write(insert_file[0]);
            }

            // No match ends startup with the default system error.
            if (insert_file.Length <= 0 || insert_file[0].Length <= 0)
            {
                Trace.ApplicationTrace.Write(TraceConstant.FAILED_TO_SEARCH_DOWNLOAD_DOCUMENT);
                this.RaiseAppCriticalErrorEvent();
                return false;
            }

            
            // From here on, startup continues in SplitThread_SplitCompleted.
            if (!this.StartToSplitDocument(insert_file[0]))
            {
                return false;
            }
            
            return true;
        }

        private void InitControls()
        {
            // タイトル設定
            this.Title = Configurator.Wording.GetWording(WordingID.TL_APP_TITLE);

            // 文言設定
            SetWording();

            // フレーム設定
            Frame_Main.BeginInit();
            // The handler is attached before navigating, so control errors bubbling from the new
            // PageTop are turned into app critical errors from the start.
            Frame_Main.AddHandler(PageTop.ControlCriticalErrorEvent, new RoutedEventHandler(ControlCriticalErrorEventHandler));
            // PageTop gets this window as its constructor argument.
            Frame_Main.Navigate(new PageTop(this));
            Frame_Main.EndInit();
            Frame_Main.UpdateLayout();

            // カーソル表示設定
            this.ShowCursor = Configurator.App.ShowCursor.Data;

            // FaxReply画面初期化
            if (Enum.IsDefined(typeof(WindowState), Configurator.App.ScreenState.Data))
            {
                // The stored integer is used only if it names a WindowState member; for example, 2
                // gives Maximized. Any other value falls back to Normal, and Normal is written
                // back to the configuration.
                this.WindowState = (WindowState)Configurator.App.ScreenState.Data;
            }
            else
            {
                this.WindowState = WindowState.Normal;
                Configurator.App.ScreenState.Data = (int)this.WindowState;
            }            
        }

        /// <summary>
        /// Checks the command line and derives the server IP from the document's file name. Both
        /// ref outputs are set to null first and filled only on success. For a document named
        /// c0a80105_documenteditor.tif, the base name c0a80105_documenteditor is cut to c0a80105
        /// and becomes 192.168.1.5.
        /// </summary>
        private bool GetDocumentParam(ref string serverIP, ref string document_path)
        {
            string[] args = null;

            document_path = null;
            serverIP = null;

            // Get Command Line Args
            args = Environment.GetCommandLineArgs();

            // Environment.GetCommandLineArgs puts the program path first, so args[1] is the
            // document path. Any other argument count is a system error.
            if (args == null || args.Length != FaxReply.App_Code.Constant.DEFAULT_APP_ARGS_NUM)
            {
                Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, TraceConstant.ABNORMAL_COMMAND_LINE_ARGS);
                this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.SystemError);
                return false;
            }

            try
            {
                // A missing or unreachable file fails here as a communication error.
                if (File.Exists(args[1]) != true)
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, FaxReply.App_Code.CriticalError.ID.CommunicationError.ToString(), "File.Exists function failed.", args[1]);
                    this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                    return false;
                }

                string fullpath = Path.GetFullPath(args[1]);
                // Only the file name with its extension is checked below, not the folder.
                fullpath = Path.GetFileName(fullpath);

                // This test is case-sensitive.
                if (!fullpath.Contains("documenteditor"))
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, FaxReply.App_Code.CriticalError.ID.CommunicationError.ToString(), "[documenteditor] is not contained in command line args:", fullpath);
                    this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                    return false;
                }

                // parse basename
                string[] sliced_filename = fullpath.Split('.');

                // Exactly one dot is allowed, so a name like a.b.tif, or a name with no extension,
                // is rejected.
                if (sliced_filename.Count() != 2)
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, FaxReply.App_Code.CriticalError.ID.CommunicationError.ToString(), "bad file name:", fullpath);
                    this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                    return false;
                }

                string basename = sliced_filename[0];
                // Fewer than eight characters cannot hold four two-digit hex octets.
                if (basename.Length < 8)
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, FaxReply.App_Code.CriticalError.ID.CommunicationError.ToString(), "bad file name length", fullpath);
                    this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                    return false;
                }
                // Characters after the eighth are ignored.
                if (basename.Length > 8)
                {
                    basename = basename.Substring(0, 8);
                }

                // The pattern finds any non-hex character, so a match means the name is rejected.
                if (System.Text.RegularExpressions.Regex.IsMatch(basename, @"[^0-9a-fA-F]+"))
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, FaxReply.App_Code.CriticalError.ID.CommunicationError.ToString(), "bad file name:", fullpath);
                    this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                    return false;
                }

                document_path = args[1];
                // Each pair of hex digits becomes one decimal octet: c0, a8, 01 and 05 give 192,
                // 168, 1 and 5.
                serverIP = string.Format("{0}.{1}.{2}.{3}", Convert.ToInt32(basename.Substring(0, 2), 16), Convert.ToInt32(basename.Substring(2, 2), 16), Convert.ToInt32(basename.Substring(4, 2), 16), Convert.ToInt32(basename.Substring(6, 2), 16));
            }
            catch (Exception ex)
            {
                // Exceptions from the path calls or the hex conversions end up here as
                // communication errors.
                Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, ex);
                this.RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID.CommunicationError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty path raises the default system error. Otherwise the split thread is started
        /// with SplitThread_SplitCompleted as its completion callback.
        /// </summary>
        private bool StartToSplitDocument(string filePath)
        {
            if (filePath == null || filePath.Length <= 0)
            {
                string argsLog = string.Format("filePath:null or count 0");
                Trace.ApplicationTrace.WriteAbnormalArgs(System.Reflection.MethodInfo.GetCurrentMethod().ToString(), argsLog);
                this.RaiseAppCriticalErrorEvent();
                return false;
            }

            // Priority is set through the object initializer, before Start is called.
            _splitThread = new ImageProcessing.SplitThread(filePath, this.SplitThread_SplitCompleted)
            {
                Priority = ThreadPriority.Highest
            };
            _splitThread.Start();
            return true;
        }
        
        /// <summary>
        /// Last stage of startup, called when resizing is done. A canceled resize returns silently,
        /// and an empty result or any sheet with an empty thumbnail path raises a system error on
        /// the UI thread. Otherwise the database is filled on the calling thread, the progress bar
        /// advances, and PageTop is started before the progress dialog closes.
        /// </summary>
        private void ResizeControlThread_ResizeCompleted(WRK_RECEIVESHEET[] receiveSheets)
        {

            Trace.ApplicationTrace.StartFunction(System.Reflection.MethodInfo.GetCurrentMethod());
            // The cancel flag is set by StopPrivateThreads during shutdown, so nothing more is
            // loaded or raised once shutdown has begun.
            if (_resizeControlThread.IsCanceled)
            {
                return;
            }
            if (receiveSheets == null || receiveSheets.Count() <= 0)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    string argsLog = string.Format("receiveSheets:null or count 0");
                    Trace.ApplicationTrace.WriteAbnormalArgs(System.Reflection.MethodInfo.GetCurrentMethod().ToString(), argsLog);
                    this.RaiseAppCriticalErrorEvent();
                }), DispatcherPriority.Input);
                return;
            }
            else
            {
                foreach (WRK_RECEIVESHEET sheet in receiveSheets)
                {
                    // A single sheet without a thumbnail path aborts the whole load.
                    if (sheet.THUMB_PATH == "")
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            string argsLog = string.Format("receiveSheets:thumbnail path is null");
                            Trace.ApplicationTrace.WriteAbnormalArgs(System.Reflection.MethodInfo.GetCurrentMethod().ToString(), argsLog);
                            this.RaiseAppCriticalErrorEvent();
                        }), DispatcherPriority.Input);
                        return;
                    }
                }
            }
            // Runs on the calling thread and can block for about 30 seconds while waiting for the
            // data layer.
            if (!(InitializeDB(receiveSheets)))
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    Trace.ApplicationTrace.Write(TraceConstant.FAILED_TO_INITIALIZE_DB);
                    this.RaiseAppCriticalErrorEvent();
                }), DispatcherPriority.Input);
                return;
            }

            this.AdvanceProgress();
            // Invoke waits until the page has started and the progress dialog is closed before
            // this callback goes on.
            base.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, (Action)(() =>
            {
                object content = this.Frame_Main.Content;
                // This is an exact type match, so a page of a derived type would not be started.
                if (content.GetType() == typeof(FaxReply.UI.PageTop))
                {
                    ((PageTop)content).Start();
                    ((PageTop)content).UpdateLayout();
                }
                this.pd.CloseStartUpWaiting();
            }));
            Trace.ApplicationTrace.EndFunction(System.Reflection.MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// Prepares the sheet table: waits for the data layer, deletes all existing rows, creates
        /// the entity, stores the new sheets, and sets the current view page and the thumbnail top
        /// page to 1. Each failure raises the default system error and returns false.
        /// </summary>
        private bool InitializeDB(WRK_RECEIVESHEET[] receiveSheets)
        {
            string argsLog;
            if (receiveSheets == null || receiveSheets.Count() <= 0)
            {
                argsLog = string.Format("receiveSheets:null or count 0");
                Trace.ApplicationTrace.WriteAbnormalArgs(System.Reflection.MethodInfo.GetCurrentMethod().ToString(), argsLog);
                this.RaiseAppCriticalErrorEvent();
                return false;
            }

            int wait_ms = 0;
            // Polls every 100 ms. After 300 waits wait_ms is 30,000, which is not over the limit,
            // so the timeout fires on the 301st wait, at 30,100 ms.
            while (!FaxReply.DataControl.DataAccess.IsInitialized())
            {
                System.Threading.Thread.Sleep(100);
                wait_ms += 100;
                if (wait_ms > 30 * 1000)
                {
                    Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, " Time out : init db");
                    this.RaiseAppCriticalErrorEvent();
                    return false;
                }
            }

            try
            {
                // Clearing the table first keeps rows from an earlier run from mixing with the new
                // sheets.
                FaxReply.App_Code.DataUtility.ExecuteDeleteAll(Configurator.DB.WRK_RECEIVESHEET.ToString());
            }
            catch (Exception ex)
            {
                Trace.ApplicationTrace.Write(System.Diagnostics.TraceEventType.Critical, ex);
                this.RaiseAppCriticalErrorEvent();
                return false;
            }

            if (DBUtility.CreateEntity() != true)
            {
                this.RaiseAppCriticalErrorEvent();
                return false;
            }

            //Add sheet data to DB
            DBUtility.SetPageSheets(receiveSheets);

            //Set base parameter to DB
            DBUtility.SetCurrentViewPageNo(1);
            DBUtility.SetCurrentThumbnailViewTopPageNo(1);

            return true;
        }

        /// <summary>
        /// Completion callback of the split thread, given the page count and the folder holding the
        /// split pages. A count of zero or less raises the default system error. Otherwise the
        /// progress bar advances, and on the UI thread a sheet record is built from each tif in the
        /// folder before the resize thread is started on them.
        /// </summary>
        private void SplitThread_SplitCompleted(int pageNum, string dir)
        {
            Trace.ApplicationTrace.StartFunction(System.Reflection.MethodInfo.GetCurrentMethod());

            if (pageNum <= 0)
            {
                // The log text is formatted before posting, so the queued work only needs the
                // finished string.
                string args_log = string.Format("pageNum:{0}, dir:{1}", pageNum, dir);
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    Trace.ApplicationTrace.WriteAbnormalArgs(System.Reflection.MethodInfo.GetCurrentMethod().ToString(), args_log);
                    this.RaiseAppCriticalErrorEvent();
                }), DispatcherPriority.Input);
                return;
            }
            else
            {
                this.AdvanceProgress();
            }

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // pageNum only decides success; the sheets come from the tif files actually found
                // in the folder.
                string[] faxSheetPaths = Directory.GetFiles(dir, string.Format("*.{0}", ImageType.tif.ToString().ToLower()));
                var sheets = faxSheetPaths.Select(sheetPath =>
                {
                    Size pixelSize = WPFCommonLib.Utility.GetImageSize(sheetPath);
                    Size dpiSize = WPFCommonLib.Utility.GetImageResolution(sheetPath);
                    // Each sheet is numbered by its position in the file list plus one, so the
                    // third path becomes page 3. Pixel size and DPI are read from the file, and
                    // its path is passed twice.
                    return WRK_RECEIVESHEET.CreateWRK_RECEIVESHEET(Array.FindIndex(faxSheetPaths, targetPath => sheetPath.Equals(targetPath)) + 1, sheetPath, sheetPath, (int)pixelSize.Width, (int)pixelSize.Height, dpiSize.Width, dpiSize.Height, 0, 0, 1, false, false, 1, false);
                });
                // ToArray runs the lazy Select here, reading every image's size and resolution on
                // the UI thread before the resize thread gets the sheets. The resize uses a 600 by
                // 600 size and the default work folder.
                this._resizeControlThread = new FaxReply.ImageProcessing.ResizeControlThread(sheets.ToArray(), FaxReply.App_Code.Constant.PATH_DEFAULT_PIC_WORK_FOLDER, new Size(600, 600), new Action<WRK_RECEIVESHEET[]>(this.ResizeControlThread_ResizeCompleted));
                this._resizeControlThread.Start();
            }), DispatcherPriority.Normal);
            
            Trace.ApplicationTrace.EndFunction(System.Reflection.MethodInfo.GetCurrentMethod());
        }
        #endregion

    
        #region RoutedEvents

        // FaxTiff文書画面起動失敗イベント
        public static readonly RoutedEvent AppCriticalErrorEvent = EventManager.RegisterRoutedEvent("AppCriticalError", RoutingStrategy.Bubble, typeof(FaxReply.UI.App_Code.AppCriticalErrorEventArgs), typeof(WindowMain));

        /// <summary>
        /// The accessors map the CLR event onto the routed event, so += and -= add and remove
        /// routed handlers.
        /// </summary>
        public event FaxReply.UI.App_Code.AppCriticalErrorEventHandler AppCriticalError
        {
            add { AddHandler(AppCriticalErrorEvent, value); }
            remove { RemoveHandler(AppCriticalErrorEvent, value); }
        }
        #endregion


        /// <summary>
        /// Marks the control error as handled so it stops bubbling, then raises it again from the
        /// window as AppCriticalError with the same ID. Only the exact
        /// ControlCriticalErrorEventArgs type is carried over; other arguments are just marked
        /// handled.
        /// </summary>
        public void ControlCriticalErrorEventHandler(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            // CriticalError処理を行う
            if (e.GetType() == typeof(FaxReply.UI.App_Code.ControlCriticalErrorEventArgs))
            {
                this.RaiseAppCriticalErrorEvent((FaxReply.App_Code.CriticalError.ID)((FaxReply.UI.App_Code.ControlCriticalErrorEventArgs)e).ErrorID);
            }
        }

        // アプリCriticalErrorイベント発生
        private void RaiseAppCriticalErrorEvent(FaxReply.App_Code.CriticalError.ID id)
        {
            // Raised on the current thread without dispatching; every caller in this window runs
            // on the UI thread.
            FaxReply.UI.App_Code.AppCriticalErrorEventArgs args = new FaxReply.UI.App_Code.AppCriticalErrorEventArgs(WindowMain.AppCriticalErrorEvent, id);

            // イベント発生
            RaiseEvent(args);
        }

        /// <summary>
        /// Always reports a system error and serves every failure path that has no specific ID;
        /// Invoke makes the caller wait until the handler has run.
        /// </summary>
        private void RaiseAppCriticalErrorEvent()
        {
            FaxReply.UI.App_Code.AppCriticalErrorEventArgs args = new FaxReply.UI.App_Code.AppCriticalErrorEventArgs(WindowMain.AppCriticalErrorEvent, FaxReply.App_Code.CriticalError.ID.SystemError);
            // イベント発生 (InitializeDB はリサイズのスレッドからも呼ばれるため、UI スレッドで発生させる)
            this.Dispatcher.Invoke((Action)(() => RaiseEvent(args)));
        }

        // アプリCriticalErrorイベント処理
        public void AppCriticalErrorEventHandler(object sender, RoutedEventArgs e)
        {
            // Marked handled so the error is dealt with only here.
            e.Handled = true;

            // Closing the progress dialog is queued, and CanClose is set before Close is called.
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (pd != null)
                {
                    pd.CanClose = true;
                    pd.Close();
                }
            }), System.Windows.Threading.DispatcherPriority.Input);

            // ダイアログ表示し、アプリ終了
            if (e.GetType() == typeof(FaxReply.UI.App_Code.AppCriticalErrorEventArgs))
            {
                // The error dialog is modal, so stopping the threads and exiting below wait until
                // the user dismisses it.
                new FaxReply.UI.Controls.Dialogs.AppDialog().ShowCriticalErrorDialog((FaxReply.App_Code.CriticalError.ID)((FaxReply.UI.App_Code.AppCriticalErrorEventArgs)e).ErrorID);
            }

            // Can block the UI thread for up to about a minute per worker.
            this.StopPrivateThreads();

            // With no current Application the handler just returns; otherwise the process exits
            // with code -1.
            if (Application.Current != null)
            {
                System.Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Cancels the resize thread, then the split thread. For each one not yet done, it sets the
        /// cancel flag and polls IsDone every 500 ms. The loop breaks once span passes 60,000, that
        /// is after 121 sleeps or 60.5 s, and the field is cleared whether or not the thread
        /// finished.
        /// </summary>
        private void StopPrivateThreads()
        {
            if (this._resizeControlThread != null && !this._resizeControlThread.IsDone)
            {
                int span = 0;
                this._resizeControlThread.IsCanceled = true;
                while (!this._resizeControlThread.IsDone)
                {
                    if (span > 60 * 1000)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                    span += 500;
                }
                this._resizeControlThread = null;
            }
            if (this._splitThread != null && !this._splitThread.IsDone)
            {
                this._splitThread.IsCanceled = true;
                int span = 0;
                while (!this._splitThread.IsDone)
                {
                    if (span > 60 * 1000)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                    span += 500;
                }
                this._splitThread = null;
            }
        }

        /// <summary>
        /// Same shutdown steps as the closing handler: queue the progress dialog close, then stop
        /// the workers.
        /// </summary>
        private void MainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            Trace.ApplicationTrace.StartFunction(System.Reflection.MethodInfo.GetCurrentMethod());

            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (pd != null)
                {
                    pd.CanClose = true;
                    pd.Close();
                }
            }), System.Windows.Threading.DispatcherPriority.Input);

            this.StopPrivateThreads();

            Trace.ApplicationTrace.EndFunction(System.Reflection.MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// Always true, since SetMenuString always returns true.
        /// </summary>
        private bool SetWording()
        {
            // メニューバー＆ツールバー文言設定
            return SetMenuString();
        }

        private bool SetMenuString()
        {
            // Menu headers are taken from the configured wording rather than fixed in markup.
            Menu_File_Exit.Header = Configurator.Wording.GetWording(WordingID.MN_EXIT);         // Menu > File > Exit
            Menu_Option.Header = Configurator.Wording.GetWording(WordingID.MN_HELP_H);            // Menu > Option
            Menu_Option_Version.Header = Configurator.Wording.GetWording(WordingID.MN_VERSION);    // Menu > Option > Version
            Menu_Option_Help.Header = Configurator.Wording.GetWording(WordingID.MN_HELP_TABLE_OF_CONTENTS);       // Menu > Option > Help

            return true;
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks for confirmation before closing when any page has been edited. A null flag list
        /// lets the window close without the progress dialog close or the thread stop below.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<bool> image_edited_flags = DataControl.DBUtility.GetImageEditedState();

            if (image_edited_flags == null)
            {
                return;
            }

            // 更新フラグ確認
            bool dialog_show = false;
            // One true flag is enough to ask.
            foreach (bool b in image_edited_flags)
            {
                if (b == true)
                {
                    dialog_show = true;
                    break;
                }
            }

            // 保存確認ダイアログ表示
            if (dialog_show == true)
            {
                MessageBoxResult result = new FaxReply.UI.Controls.Dialogs.AppDialog().ShowConfirmDialog(Configurator.Wording.GetWording(WordingID.MSG_CONFIRM_EDITED_IMAGE_EXIST), Configurator.Wording.GetWording(WordingID.MSG_DLG_TITLE_CONFIRM_APP_EXIT));
                // Cancel keeps the window open. With OK, the window closes after the progress
                // dialog close is queued and the worker threads are stopped.
                if (result == MessageBoxResult.No || result == MessageBoxResult.Cancel)
                {
                    // 今回保存しなければ保存イベントを終了
                    e.Cancel = true;
                    return;
                }
            }

            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                if (pd != null)
                {
                    pd.CanClose = true;
                    pd.Close();
                }
            }), System.Windows.Threading.DispatcherPriority.Input);

            this.StopPrivateThreads();
        }
    }
}
