/*
 * Wraps one worker thread whose body a derived class supplies in RunMethod, together with a
 * ManualResetEvent that Stop sets as its stop request. The constructor builds the thread and an
 * unsignaled event; Start runs the thread, or, once it has stopped, throws both away and builds
 * new ones before starting. Stop signals the event and then waits, calling OnStopping between
 * short joins, until RunMethod returns. Dispose stops a live thread and releases the thread and
 * event, which derived classes can extend through OnDisposing.
 */
namespace CommonLib
{
    using System;
    using System.Threading;

    /// <summary>
    /// スレッド基底クラス
    /// </summary>
    public abstract class ThreadBase : IDisposable
    {
        /// <summary>
        /// スレッド終了待ち時間
        /// </summary>
        protected const int JOIN_WAIT = 1;

        /// <summary>
        /// イベント待ち時間
        /// </summary>
        protected const int EVENT_WAIT = 100;

        /// <summary>
        /// スレッド本体
        /// </summary>
        private Thread _baseThread;

        /// <summary>
        /// スレッドが通知するイベント
        /// </summary>
        private event Action<object> _trace = _ => { return; };

        /// <summary>
        /// スレッド終了フラグ
        /// </summary>
        public bool IsFinish { get; protected set; }

        /// <summary>
        /// スレッド状態取得
        /// </summary>
        public ThreadState State { get { return _baseThread.ThreadState; } }

        /// <summary>
        /// スレッドの動作状態
        /// </summary>
        public bool IsAlive { get { return _baseThread.IsAlive; } }

        /// <summary>
        /// スレッド優先度
        /// </summary>
        public ThreadPriority Priority
        {
            // Applies to the current thread only; Restart replaces it, so a priority set earlier
            // is lost.
            get { return _baseThread.Priority; }
            set { _baseThread.Priority = value; }
        }

        /// <summary>
        /// イベント待ち用フラグ
        /// </summary>
        protected ManualResetEvent Event { get; private set; }

        /// <summary>
        /// 通知用イベント
        /// </summary>
        protected event Action<object> Trace
        {
            add { this._trace += value; }
            remove { this._trace -= value; }
        }
        /// <summary>
        /// Only Initialize writes this, setting it false; its meaning is left to derived classes
        /// and callers.
        /// </summary>
        public bool IsCanceled
        {
            get;
            set;
        }
        /// <summary>
        /// True after construction and false from each Start on; nothing in this class sets it back
        /// to true.
        /// </summary>
        public bool IsDone
        {
            get;
            set;
        }
        /// <summary>
        /// スレッド名
        /// </summary>
        public string Name
        {
            // As with Priority, a name set before a Restart does not carry over to the new thread.
            get { return _baseThread.Name; }
            set { _baseThread.Name = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThreadBase()
        {
            this.Initialize();
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            this.OnDisposing();
        }

        /// <summary>
        /// スレッド開始
        /// </summary>
        public void Start()
        {
            this.IsDone = false;
            // Compares the whole ThreadState value: an unstarted thread is started, a finished one
            // is rebuilt, and one still running or waiting is left as it is.
            if (this._baseThread.ThreadState.Equals(ThreadState.Unstarted))
            {
                this._baseThread.Start();
            }
            else if (this._baseThread.ThreadState.Equals(ThreadState.Stopped))
            {
                // 終了したスレッドは再始動
                this.Restart();
            }
        }

        /// <summary>
        /// スレッド停止
        /// </summary>
        public void Stop()
        {
            // Only a thread that has started and not yet ended is stopped; otherwise Stop returns
            // at once.
            if (this._baseThread != null && !this._baseThread.ThreadState.Equals(ThreadState.Unstarted)
                && !this._baseThread.ThreadState.Equals(ThreadState.Stopped))
            {
                // スレッド停止要求
                this.Event.Set();
                // スレッド停止待ち
                while (true)
                {
                    // Each pass waits JOIN_WAIT (1 ms), so OnStopping runs about once a
                    // millisecond; Stop returns only after RunMethod has returned, so RunMethod
                    // must end once Event is set.
                    if (this._baseThread.Join(JOIN_WAIT))
                    {
                        break;
                    }
                    this.OnStopping();
                }
            }
        }

        /// <summary>
        /// スレッド処理の実体
        /// 派生クラスで実装する
        /// </summary>
        protected abstract void RunMethod();

        /// <summary>
        /// 破棄動作の実体
        /// 派生クラスで上書きし使用する
        /// </summary>
        protected virtual void OnDisposing()
        {
            if (this._baseThread != null)
            {
                // スレッド動作中は停止させる
                if (this._baseThread.IsAlive)
                {
                    // Stopping first means a running RunMethod is asked to end and waited for
                    // before its thread is dropped.
                    this.Stop();
                }
                this._baseThread = null;
            }
            if (this.Event != null)
            {
                // イベントフラグ破棄
                this.Event.Close();
                // Cleared so a repeated Dispose skips the Close and Initialize can put a fresh
                // event in place.
                this.Event = null;
            }
        }

        /// <summary>
        /// スレッド停止途中処理の実体
        /// 派生クラスで上書きして使用する
        /// </summary>
        protected virtual void OnStopping()
        {
            return;
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            // イベント待ちフラグ生成
            this.Event = new ManualResetEvent(false);
            // Event must start unsignaled, since Stop uses a set Event as its request to end.
            this.Event.Reset();
            // スレッド初期化
            var threadStart_ = new ThreadStart(this.EntryPoint);
            this._baseThread = new Thread(threadStart_);
            this.IsCanceled = false;
            // IsDone starts true and turns false only when Start runs.
            this.IsDone = true;
        }

        /// <summary>
        /// 再始動
        /// </summary>
        private void Restart()
        {
            // Dispose runs OnDisposing, including any derived override, then Initialize builds a
            // new thread and unsignaled event, so this Start finds the thread Unstarted and starts
            // it.
            this.Dispose();
            this.Initialize();
            this.Start();
        }

        /// <summary>
        /// スレッドエントリーポイント
        /// </summary>
        private void EntryPoint()
        {
            // 派生クラスからRunMethod実行
            this.RunMethod();
        }
    }
}
