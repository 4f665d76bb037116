/*
 * Resizes the pages of a received document on a coordinating thread. It creates one ResizeThread
 * per sheet, ordered by PAGE_NO, and never lets more than two run at once. Every 100 ms it starts
 * queued threads as running ones finish. When none are running or queued, it passes every sheet to
 * the completion callback (unless canceled) in page order. On cancellation it flags each child as
 * canceled and stops without waiting for them, and disposal later disposes every child.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Collections.ObjectModel;

using FaxReply.App_Data;

using CommonLib;

using System.Windows;
using FaxReply.Trace;

namespace FaxReply.ImageProcessing {
    /// <summary>
    /// 画像サイズ変更スレッド管理クラス
    /// </summary>
    public sealed class ResizeControlThread : ThreadBase {

        #region クラス定数・クラス変数

        /// <summary>
        /// リサイズスレッド数
        /// </summary>
        private const int _MAX_THREAD = 2;

        #endregion クラス定数・クラス変数

        #region メンバ変数

        /// <summary>
        /// 受信文情報コレクション格納
        /// </summary>
        private readonly ReadOnlyCollection<WRK_RECEIVESHEET> _receiveCollection;

        /// <summary>
        /// リサイズ後画像取得先
        /// </summary>
        private readonly string _saveDir;

        /// <summary>
        /// 画像処理実行スレッド格納
        /// </summary>
        private ResizeThread[] threadCollection;

        /// <summary>
        /// リサイズ後のサイズ
        /// </summary>
        private readonly Size _resizedSize;

        #endregion メンバ変数


        #region メンバ変数(イベント)

        /// <summary>
        /// 画像のサイズ変更処理終了イベント
        /// </summary>
        private event Action<WRK_RECEIVESHEET[]> _resizeCompleted = (sheets) => { };

        #endregion メンバ変数(イベント)

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="receive">受信文情報</param>
        /// <param name="saveDir">リサイズ先格納ディレクトリ</param>
        /// <param name="resizedSize">リサイズ後のサイズ</param>
        /// <param name="resizeCompleted">リサイズ完了時の処理</param>
        public ResizeControlThread(WRK_RECEIVESHEET[] receive, string saveDir, Size resizedSize, Action<WRK_RECEIVESHEET[]> resizeCompleted) :base() {
            // ReadOnlyCollection wraps the caller's array rather than copying it, so the sheets
            // seen here are the same objects that are later handed to the callback.
            this._receiveCollection = new ReadOnlyCollection<WRK_RECEIVESHEET>(receive);
            this._saveDir = saveDir;
            this._resizedSize = resizedSize;
            // The event starts with an empty handler, so invoking it below needs no null check,
            // even if a null callback was passed in.
            this._resizeCompleted += resizeCompleted;
            this.Name = MethodBase.GetCurrentMethod().ToString();
            this.Trace += ApplicationTrace.Write;
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        protected override void OnDisposing() {
            ApplicationTrace.Write("***** ResizeControlThread Disposed. *****");
            // The array is set to null after disposal, so disposing a second time skips the loop.
            if(this.threadCollection != null) {
                Array.ForEach(this.threadCollection, (thread) => {
                    thread.Dispose();
                });
                this.threadCollection = null;
            }
            base.OnDisposing();
        }

        #endregion コンストラクタ・デストラクタ

        #region メソッド

        /// <summary>
        /// リサイズ処理スレッド開始
        /// </summary>
        protected override void RunMethod() {
            ApplicationTrace.Write("***** ResizeControlThread Start. *****");
            // Children are queued at the lowest priority and raised to the highest when started.
            // For example, sheets with PAGE_NO 3, 1, 2, 5, 4 become threads in order 1 to 5, and
            // the first pass starts pages 1 and 2.
            this.threadCollection = this._receiveCollection.OrderBy(
                sheet => sheet.PAGE_NO).Select(sheet => {
                    return new ResizeThread(sheet, this._saveDir, this._resizedSize) {
                        Priority = ThreadPriority.Lowest
                    };
                }).ToArray();

            while(true) {
                // 同時実行可能な分のスレッド数を格納
                int canStartCount = _MAX_THREAD - this.threadCollection.Where(thread => {
                    return thread.IsAlive;
                }).Count();
                // This query is lazy and is re-evaluated by each ToArray and First call. The loop
                // relies on a started thread no longer reporting Unstarted; otherwise First would
                // keep returning the same thread.
                var toStart = this.threadCollection.Where(thread => {
                    return thread.State.Equals(ThreadState.Unstarted);
                });
                for(int i = 0; (i < canStartCount) && (toStart.ToArray().Length > 0); i++) {
                    toStart.First().Priority = ThreadPriority.Highest;
                    toStart.First().Start();
                }

                // 処理終了判定（１つでも終了していないスレッドがあれば継続）
                base.IsFinish = !this.threadCollection.Any(thread => {
                    return (thread.IsAlive
                                || thread.State.Equals(ThreadState.Unstarted));
                });

                // 処理が終了していたらスレッドを終了し、状態を更新
                if(base.IsFinish) {
                    base.IsDone = true;
                    if(!base.IsCanceled) {
                        // The callback runs on this coordinating thread and receives the sheets in
                        // PAGE_NO order. It is skipped if cancellation arrived, even when every
                        // child had already finished.
                        this._resizeCompleted(this.threadCollection.Select(thread => {
                            return thread.ReceiveSheet;
                        }).ToArray());
                    }
                    Array.ForEach(this.threadCollection, thread => {
                        thread.IsCanceled = true;
                    });
                    break;
                    // キャンセルされていたら即終了
                } else if(base.IsCanceled) {
                    Array.ForEach(this.threadCollection, thread => {
                        thread.IsCanceled = true;
                    });
                    base.IsDone = true;
                    break;
                }
                // Polling interval. Freed slots are refilled within about 100 ms.
                Thread.Sleep(100);
            }
        }
        #endregion メソッド
    }
}
