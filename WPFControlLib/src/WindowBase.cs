/*
 * Base window that holds the frames pages are shown in, controls cursor visibility, handles some
 * function keys and keeps a 1024:735 shape while it is resized by dragging. Frames is the registry
 * PageBase.GetPage reads, keyed by FrameType. F9 toggles ShowCursor and F11 toggles WindowState,
 * while Alt+F4, F10, F5 and Backspace outside a TextBox are swallowed. A message hook added on
 * Loaded rewrites the drag rectangle of each WM_SIZING message before default processing sizes the
 * window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using CommonLib;
using System.Collections.Generic;

namespace WPFControlLib
{
    /// <summary>
    /// ウィンドウ基本
    /// </summary>
    public class WindowBase : Window
    {
        /// <summary>閉じるボタンステータス</summary>
        private const uint SC_CLOSE = 0xF060;

        /// <summary>閉じるボタン制御定数</summary>
        private const uint MF_BYCOMMAND = 0x00000000;

        /// <summary>横幅比</summary>
        private const double widthRatio = 1024;

        /// <summary>高さ比</summary>
        private const double heightRatio = 735;

        /// <summary>サイズ変更中メッセージ</summary>
        private const int WM_SIZING = 0x0214;

        /// <summary>左辺ドラッグ</summary>
        private const int WMSZ_LEFT = 1;

        /// <summary>右辺ドラッグ</summary>
        private const int WMSZ_RIGHT = 2;

        /// <summary>上辺ドラッグ</summary>
        private const int WMSZ_TOP = 3;

        /// <summary>下辺ドラッグ</summary>
        private const int WMSZ_BOTTOM = 6;

        /// <summary>無効ポイント</summary>
        private static readonly Point _invalidPoint = new Point(-1, -1);

        /// <summary>ドラッグ開始ポイント</summary>
        private Point _mouseDownPosition = _invalidPoint;

        /// <summary>フレーム種類</summary>
        public enum FrameType
        {
            /// <summary>メインページ</summary>
            Main = 0,

            /// <summary>サブページ</summary>
            Status = 1,
        }

        /// <summary>
        /// RECT構造体
        /// </summary>
        public struct RECT
        {
            /// <summary>左位置</summary>
            public int Left;

            /// <summary>上位置</summary>
            public int Top;

            /// <summary>右位置</summary>
            public int Right;

            /// <summary>下位置</summary>
            public int Bottom;
        }

        /// <summary>
        /// ページフレーム
        /// </summary>
        public Dictionary<FrameType, Frame> Frames { get; private set; }

        /// <summary>
        /// カーソル表示プロパティ
        /// </summary>
        public bool ShowCursor
        {
            get
            {
                return _showCursor;
            }
            set
            {
                // Only a real change reaches OnShowCursorChanged.
                if (!_showCursor.Equals(value))
                {
                    _showCursor = value;
                    OnShowCursorChanged(); }
            }
        }

        /// <summary>カーソル表示</summary>
        private bool _showCursor = true;

        /// <summary>ウィンドウステート</summary>
        public new WindowState WindowState
        {
            get { return base.WindowState; }
            set
            {

                // The value is ignored unless it differs and this window is
                // Application.Current.MainWindow. Because this property hides Window.WindowState,
                // assignments through a Window-typed reference bypass this check and
                // OnWindowStateChanged.
                if (!base.WindowState.Equals(value) && Equals(Application.Current.MainWindow))
                {
                    base.WindowState = value;
                    OnWindowStateChanged();
                }
            }
        }

        /// <summary>
        /// 当クラスの初期化
        /// </summary>
        public WindowBase()
        {
            // Starts empty. The setter is private, but entries can be added from outside.
            Frames = new Dictionary<FrameType, Frame>();
            Loaded += WindowBase_Loaded;
        }

        /// <summary>
        /// ウィンドウ ロード時の処理
        /// </summary>
        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists by the time Loaded fires, and from then on WndProc sees
            // every message for this window.
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);



        }


        /// <summary>
        /// マウス 左ボタン プッシュ時の処理
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            _mouseDownPosition = e.GetPosition(this);
        }

        /// <summary>
        /// マウス 左ボタン リリース時の処理
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _mouseDownPosition = _invalidPoint;
        }

        /// <summary>
        /// ShowCursorプロパティ変更時の処理
        /// </summary>
        protected virtual void OnShowCursorChanged() 
        {
            NativeMethods.ShowCursor(_showCursor);
        }

        /// <summary>
        /// WindowStateプロパティ変更時の処理
        /// </summary>
        protected virtual void OnWindowStateChanged() { }

        /// <summary>
        /// キープレス時の処理
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F9:    // カーソル表示 切替
                    // The setter already calls NativeMethods.ShowCursor through
                    // OnShowCursorChanged, so each F9 press passes the new value to it twice.
                    ShowCursor = !ShowCursor;
                    NativeMethods.ShowCursor(ShowCursor);
                    break;
                // 最大化・通常モード
                case Key.F11:    // 通常の場合は最大化、それ以外は通常
                    // Goes through the hiding WindowState property, so F11 does nothing on any
                    // window except the main one. A Minimized state becomes Normal.
                    WindowState = WindowState.Equals(WindowState.Normal) ? WindowState.Maximized : WindowState.Normal;
                    break;
                case Key.System:
                    switch (e.SystemKey)
                    {
                        case Key.F4:    // アプリ終了禁止
                            // With Alt held, F4 arrives as Key.System with SystemKey F4. Marking
                            // it handled keeps the window open.
                            e.Handled = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
                            break;
                        case Key.F10:    // F10キーによるメニューへのフォーカス移動禁止
                            e.Handled = true;
                            break;
                    }
                    break;
                case Key.F5:    // ブラウザ更新禁止(F5)
                    e.Handled = true;
                    break;
                case Key.Back:  // ブラウザバック禁止
                    // Backspace still edits text when a TextBox, including TextBoxEx, has keyboard
                    // focus; elsewhere it is swallowed.
                    e.Handled = !(Keyboard.FocusedElement is TextBox);
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// ウィンドウメッセージ受信時の処理
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SIZING)// WM_SIZING
            {
                // lParam points to the drag rectangle in screen coordinates, which the handler may
                // change, and wParam tells which edge or corner is being dragged.
                RECT rc = (RECT)Marshal.PtrToStructure(lParam, typeof(RECT));
                // ドラッグ中の矩形の横幅・高さから、縦横比を保つ高さ・横幅を求める
                int ratioHeight = (int)(heightRatio * (rc.Right - rc.Left) / widthRatio);
                // Example: a 512-pixel-wide drag gives ratioHeight (int)(735 * 512 / 1024) = 367,
                // and a 400-pixel height gives ratioWidth (int)(1024 * 400 / 735) = 557. The casts
                // truncate.
                int ratioWidth = (int)(widthRatio * (rc.Bottom - rc.Top) / heightRatio);
                switch (wParam.ToInt32())
                {
                    // Side edges set the height from the width, while the top and bottom edges set
                    // the width from the height.
                    case WMSZ_LEFT:
                    case WMSZ_RIGHT:
                        //左・右 ドラック時は下に伸ばす フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Bottom = rc.Top + ratioHeight;
                        break;
                    case WMSZ_TOP:
                    case WMSZ_BOTTOM:
                        //上・下 ドラック時は右に伸ばす　フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Right = rc.Left + ratioWidth;
                        break;
                    // Corner values 5, 7 and 8 derive the bottom from the width. Value 4 instead
                    // moves the left edge using the height and leaves Top as dragged.
                    case 8://右下　ドラック時は下に伸ばす　フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Bottom = rc.Top + ratioHeight;
                        break;
                    case 7://左下　ドラック時は下に伸ばす　フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Bottom = rc.Top + ratioHeight;
                        break;
                    case 4://左上　ドラック時は左に伸ばす　フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Left = rc.Right - ratioWidth;
                        break;
                    case 5://右上　ドラック時は下に伸ばす　フォーム横幅/フォーム高さ = ウィンドウ横幅/ウィンドウ高さ
                        rc.Bottom = rc.Top + ratioHeight;
                        break;
                }
                // 変更した値を反映
                Marshal.StructureToPtr(rc, lParam, true);
            }
            // Returning zero without setting handled lets default processing continue with the
            // adjusted rectangle written back above.
            return IntPtr.Zero;
        }
    }
}
