using System;
using System.Runtime.InteropServices;

namespace CommonLib
{
    /// <summary>
    /// API DLL import class
    /// </summary>
    public sealed class NativeMethods
    {
        /// <summary>
        /// Sets the show state of the window.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="cmdShow">Indicates how window is to be shown.</param>
        /// <returns>Nonzero if the window was previously visible.</returns>
        [DllImport("User32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int cmdShow);

        /// <summary>
        /// Brings the window to the top and sets the focus to the window.
        /// </summary>
        /// <param name="hWnd">Handle to the window to be activated.</param>
        /// <returns>Returns true if successful.</returns>
        [DllImport("User32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Displays or hides the windows cursor.
        /// </summary>
        /// <param name="value">Indicates whether the cursor is to be displayed.</param>
        /// <returns>The new display counter.</returns>
        [DllImport("User32.dll")]
        public static extern int ShowCursor(bool value);

        /// <summary>
        /// 指定したウィンドウのメニューへのアクセスを行います
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <param name="isRevert">メニューを初期化するか否か</param>
        /// <returns>ハンドル</returns>
        [DllImport("User32.DLL")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool isRevert);
    }
}
