/*
 * Process-wide logger built on a TraceSource named after the assembly, with every write and close
 * serialized through one lock. The first Write that passes the information filter creates the
 * source lazily; first, the active log of the first file listener is renamed if too large and old
 * backups are pruned, and if either step fails the entry is dropped and the next Write tries
 * again. Each entry gets a timestamp prefix, the first entry of the process is preceded by a
 * marker line on every listener, and Close releases the source so a later Write rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.VisualBasic.Logging;
using FaxReply.App_Code;
using FaxReply.Trace.App_Code;


namespace FaxReply.Trace
{
    /// <summary>
    /// アプリケーションのログ管理クラス
    /// </summary>
    public sealed class ApplicationTrace
    {
        #region フィールド

        /// <summary>排他処理オブジェクト</summary>
        private static readonly object lockObject = new object();

        /// <summary>ログ出力インスタンス</summary>
        private static TraceSource traceSrc = null;

        /// <summary>初回か否か</summary>
        private static bool isFirstTime = true;

        /// <summary>情報ログの出力モード</summary>
        /// <remarks>早い方が良く、必要な時にここを変更してください。</remarks>
        private static bool isInfoLogOutput = true;

        #endregion

        #region プロパティ

        /// <summary>
        /// 情報ログの出力モードを取得・設定します。
        /// </summary>
        /// <value>
        /// 情報ログ出力モードであればtrue、そうでなければfalse。
        /// </value>
        public static bool IsInfoLogOutput
        {
            // Read without the lock; Write checks it before locking, so a change applies from the
            // next call.
            get { return isInfoLogOutput; }
            set { isInfoLogOutput = value; }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ログファイルを閉じます。<br/>
        /// </summary>
        public static void Close()
        {
            // Takes the same lock as Write, so closing cannot interleave with an entry being
            // written.
            lock (lockObject)
            {
                if (traceSrc != null)
                {
                    traceSrc.Flush();
                    traceSrc.Close();
                    // Cleared so the next Write creates a new source and repeats rotation;
                    // isFirstTime is not reset, so the marker line is not written again.
                    traceSrc = null;
                }
            }
        }

        /// <summary>
        /// 指定した関数の開始を出力します。
        /// </summary>
        /// <param name="methodBase">関数名</param>
        public static void StartFunction(MethodBase methodBase)
        {
            // Logged at Information with id 0, so it is suppressed when IsInfoLogOutput is false.
            ApplicationTrace.Write(0, TraceEventType.Information, TraceConstant.START_FUNC_SIGNAL, TraceConstant.FUNC_NAME_CAPTION + methodBase.Name, TraceConstant.CLASS_NAME_CAPTION + methodBase.DeclaringType.ToString());
        }

        /// <summary>
        /// 指定した関数の終了を出力します。
        /// </summary>
        /// <param name="methodBase">関数名</param>
        public static void EndFunction(MethodBase methodBase)
        {
            ApplicationTrace.Write(0, TraceEventType.Information, TraceConstant.END_FUNC_SIGNAL, TraceConstant.FUNC_NAME_CAPTION + methodBase.Name, TraceConstant.CLASS_NAME_CAPTION + methodBase.DeclaringType.ToString());
        }

        /// <summary>
        /// 例外情報の出力用
        /// </summary>
        /// <param name="functionName">関数名</param>
        /// <param name="free">メッセージ(nullの場合は出力なし)</param>
        public static void WriteAbnormalArgs(string functionName, string free)
        {
            // Logged at Critical, so it is written even when information logging is off; a null
            // free concatenates as nothing.
            ApplicationTrace.Write(0, TraceEventType.Critical, TraceConstant.ABNORMAL_ARGUMENT + " " + functionName + " " + free);
        }

        /// <summary>
        /// 引数ひとつだけのときに使う
        /// </summary>
        /// <param name="logData"></param>
        public static void Write(object logData)
        {
            Write(0, TraceEventType.Information, logData);
        }

        /// <summary>
        /// 引数が複数のときはこちら
        /// </summary>
        /// <param name="logData"></param>
        public static void Write(params object[] logData)
        {
            Write(0, TraceEventType.Information, logData);
        }

        /// <summary>
        /// ログを出力します
        /// </summary>
        /// <param name="eventType">TraceEventTypeによるステータス</param>
        /// <param name="logData">ログに書き込む情報</param>
        public static void Write(TraceEventType eventType, params object[] logData)
        {
            Write(0, eventType, logData);
        }

        /// <summary>
        /// ログを出力します
        /// </summary>
        /// <param name="id">ログに書き込むid</param>
        /// <param name="eventType">TraceEventTypeによるステータス</param>
        /// <param name="logData">ログに書き込む情報</param>
        public static void Write(int id, TraceEventType eventType, params object[] logData)
        {
            // ログ出力OFFの場合
            if (!ApplicationTrace.IsInfoLogOutput && eventType == TraceEventType.Information)
            {
                // 何もしない
                return;
            }

            lock (lockObject)
            {
                // Created inside the lock, so concurrent first writes build only one source.
                if (traceSrc == null)
                {
                    traceSrc = GetTraceSource();
                    //クリティカルな例外が発生し、traceSrcのインスタンスが生成できなかった場合
                    if(traceSrc == null)
                    {
                        // The entry is dropped but traceSrc stays null, so the next Write retries
                        // creation and rotation.
                        return;
                    }
                }

                try
                {
                    //日時追加処理
                    List<object> logDataList = logData.ToList();
                    // The timestamp becomes the first data item, ahead of the caller's values, in
                    // the format from TraceConstant.
                    logDataList.Insert(0, "[" + System.DateTime.Now.ToString(TraceConstant.TRACE_DATETIME_FORMAT) + "]");

                    //常に全てのメッセージを出力されるように設定しなおす
                    traceSrc.Switch.Level = SourceLevels.All;

                    if (isFirstTime)
                    {
                        // The marker goes out before the first entry and through each listener's
                        // WriteLine rather than TraceData.
                        WriteFirstSignal();
                    }

                    traceSrc.TraceData(eventType, id, logDataList.ToArray());
                }
                catch
                {
                    // ここの例外は無視する（ログ出力中の例外のため、どうしようもない。）
                }
                finally
                {
                    // Flushed after every entry, even when writing failed, so lines reach the file
                    // without waiting for Close.
                    traceSrc.Flush();
                }
            }
        }

        /// <summary>
        /// 起動後初めてのログ出力時のみ実行する処理
        /// </summary>
        private static void WriteFirstSignal()
        {
            if (traceSrc == null)
            {
                return;
            }

            foreach (TraceListener listener in traceSrc.Listeners)
            {
                listener.WriteLine(TraceConstant.FIRST_SIGNAL);
            }

            // Set only after all listeners are written; if a listener throws first, the flag stays
            // true and the marker is retried with the next entry.
            isFirstTime = false;
        }

        /// <summary>
        /// ログファイルのローテーションをし、
        /// TraceSourceを取得する
        /// </summary>
        /// <returns>TraceSource</returns>
        private static TraceSource GetTraceSource()
        {
            TraceSource traceSource = new TraceSource(Constant.ASSEMBLY_NAME);

            //リストからFileLogTraceListenerを抽出し、LINQで回す。
            IEnumerable<FileLogTraceListener> logTraceListeners = traceSource.Listeners.Cast<TraceListener>()
                .Where(listener => listener is FileLogTraceListener)
                    .Select(listener => listener as FileLogTraceListener);
            // Only the first FileLogTraceListener is rotated and pruned, since the loop breaks
            // after one pass.
            foreach (FileLogTraceListener fileLogTrace in logTraceListeners)
            {
                //ファイルローテーションを試行する
                fileLogTrace.MaxFileSize = Constant.DEFAULT_LOG_MAX_SIZE;
                // Rotation runs before any entry is written, so the renamed backup holds earlier
                // output and the listener starts a fresh file.
                if (!RenameLogFile(fileLogTrace.CustomLocation, fileLogTrace.BaseFileName, ".log"))
                {
                    // Returning null discards this source, and Write then drops the entry.
                    return null;
                }
                //古いファイルは削除する
                if (!DeleteLogFiles(fileLogTrace.CustomLocation, fileLogTrace.BaseFileName, ".log"))
                {
                    return null;
                }
                break;
            }

            return traceSource;
        }

        /// <summary>
        /// ログファイルの削除を行います。
        /// </summary>
        /// <param name="location">ログファイルの保存フォルダのフルパス</param>
        /// <param name="baseName">ログファイル名</param>
        /// <param name="extension">ログファイル拡張子</param>
        /// <returns>
        /// ログファイルの削除に成功した場合はtrue、
        /// ログファイルの削除がファイル使用中などにより失敗した場合はfalse。
        /// </returns>
        private static bool DeleteLogFiles(string location, string baseName, string extension)
        {
            string[] files = null;
            try
            {
                // The pattern baseName*extension matches both the active file and its timestamped
                // backups.
                files = Directory.GetFiles(location, baseName + "*" + extension);

                if (files != null && files.Count() > Constant.DEFAULT_LOG_FILE_MAX_NUM)
                {
                    int cnt = 0;
                    int deleteNum = files.Count() - Constant.DEFAULT_LOG_FILE_MAX_NUM;
                    if (deleteNum <= 0)
                    {
                        return true;
                    }

                    // Backups share a prefix and differ in their 14-digit timestamp, so name order
                    // visits the oldest first.
                    IEnumerable<string> sortedFiles = files.OrderBy(logFile => logFile);
                    foreach (string file in sortedFiles)
                    {
                        // The active log is never deleted, but it still counts toward deleteNum as
                        // the loop passes it.
                        if (file.Contains(baseName + extension))
                        {
                            cnt++;
                        }
                        else if (cnt < deleteNum)
                        {
                            // For example, with three files more than DEFAULT_LOG_FILE_MAX_NUM,
                            // deleteNum is 3 and deleting stops once cnt reaches 3.
                            File.Delete(file);
                            cnt++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any IO failure, such as a backup still in use, reports false, which blocks
                // creating the source on this attempt.
                return false;
            }

            return true;
        }

        /// <summary>
        /// ログファイルが一定サイズを超えている場合、
        /// ファイル名をバックアップ名に変更します。
        /// </summary>
        /// <param name="location">ログファイルの保存フォルダのフルパス</param>
        /// <param name="baseName">ログファイル名</param>
        /// <param name="extension">ログファイル拡張子</param>
        /// <returns>
        /// ログファイルのファイル名変更に成功した場合はtrue、
        /// ログファイルのファイル名変更がファイル使用中などにより失敗した場合はfalse、
        /// ログファイルが指定したサイズを超えていない場合はtrue</returns>
        private static bool RenameLogFile(string location, string baseName, string extension)
        {
            // Built by plain concatenation, so location must already end with a directory
            // separator.
            string logFilePath = location + baseName + extension;
            if (File.Exists(logFilePath))
            {
                FileStream fs = null;
                try
                {
                    // Opening for write also checks that no other handle blocks the file; a
                    // sharing failure throws and returns false.
                    fs = File.Open(logFilePath, FileMode.Open, FileAccess.Write);
                    if (fs == null)
                    {
                        /* ファイルをオープンできなった場合、リネームなどに失敗する確率が高いので、
                         * リネームなどを行わず終了します。 */
                        return false;
                    }

                    // Only files larger than DEFAULT_LOG_RENAME_SIZE are moved; smaller ones keep
                    // growing.
                    if (fs.Length > Constant.DEFAULT_LOG_RENAME_SIZE)
                    {
                        //　ファイルが開けて、既定のサイズを超えていた場合、リネームを行います。
                        fs.Close();
                        // Closed and nulled before Move because the open handle would block the
                        // rename, and so finally does not close it twice.
                        fs = null;
                        // The backup name is baseName plus a yyyyMMddHHmmss timestamp plus
                        // extension, the form DeleteLogFiles sorts and prunes.
                        File.Move(logFilePath, location + baseName + System.DateTime.Now.ToString("yyyyMMddHHmmss") + extension);
                    }
                }
                catch
                {
                    return false;
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            // A missing file counts as success, since there is nothing to rotate.
            return true;
        }

        #endregion
    }
}
