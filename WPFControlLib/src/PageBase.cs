/*
 * Base page that knows the WindowBase hosting it and can reach the page shown in any frame
 * registered in that window. SetEnabledStatus sends a command to whatever PageBase sits in the
 * Status frame, and that page acts on it in an override of OnReceiveCommand. Each time the page
 * loads, it drops the newest back-navigation entry.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFControlLib
{
    /// <summary>
    /// ページ基本
    /// </summary>
    public class PageBase : Page
    {
        /// <summary>ページ種類</summary>
        public enum PageType
        {
            /// <summary>トップページ</summary>
            PageTop = 1,

            /// <summary>設定ページ</summary>
            PageSettings

        }

        /// <summary>親ウィンドウ</summary>
        protected WindowBase ParentWindow { get; private set; }

        /// <summary>
        /// 当クラスの初期化
        /// </summary>
        public PageBase()
        {          
                Loaded += PageBase_Loaded;
        }

        /// <summary>
        /// 当クラスの初期化
        /// </summary>
        public PageBase(WindowBase parentWindow)
            : this()
        {
            // The parameterless constructor leaves this null. GetPage then finds nothing, and
            // commands are dropped.
            ParentWindow = parentWindow;
        }

        #region EventHandlers

        /// <summary>
        /// Loadedイベントが発生
        /// </summary>
        private void PageBase_Loaded(object sender, RoutedEventArgs e)
        {
            // NavigationService is null when the page is not hosted in a navigator.
            // RemoveBackEntry drops the most recent journal entry, so Back cannot return to the
            // page just left.
            if (NavigationService != null && NavigationService.CanGoBack)
            {
                NavigationService.RemoveBackEntry();
            }
        }

        #endregion EventHandlers

        #region Methods
        /// <summary>ページ コマンド</summary>
        protected enum CommandType
        {
            /// <summary>
            /// 有効状態を設定
            /// </summary>
            SetEnabledStatus = 0,
        }

        /// <summary>
        /// コマンドを受信
        /// </summary>
        protected virtual void OnReceiveCommand(CommandType cmd, params object[] args)
        {
        }


        /// <summary>
        /// 有効状態の設定
        /// </summary>
        protected void SetEnabledStatus(bool isEnabled)
        {
            // The target page receives isEnabled as args[0].
            SendCommand(CommandType.SetEnabledStatus, WindowBase.FrameType.Status, isEnabled);
        }


        /// <summary>
        /// 指定したタイプのページにコマンドを送る
        /// </summary>
        /// <param name="args">コマンド引数</param>
        private void SendCommand(CommandType cmd, WindowBase.FrameType frameType, params object[] args)
        {
            var page = GetPage(frameType);
            if (page != null)
            {
                page.OnReceiveCommand(cmd, args);
            }
        }


        /// <summary>
        /// 指定したタイプのページを取得
        /// </summary>
        protected PageBase GetPage(WindowBase.FrameType type)
        {
            PageBase page = null;

            // ContainsKey guards the indexer against KeyNotFoundException. A registered key may
            // still map to a null frame, and content that is not a PageBase also yields null.
            if (ParentWindow != null && ParentWindow.Frames.ContainsKey(type))
            {
                var frame = ParentWindow.Frames[type];
                if (frame != null)
                {
                    page = frame.Content as PageBase;
                }
            }
            return page;
        }

        /// <summary>
        /// ページIDを取得
        /// </summary>
        public virtual PageType GetPageID()
        {
            // default(PageType) is 0, which matches no named member because PageTop starts at 1.
            return default(PageType);
        }

        #endregion

    }
}
