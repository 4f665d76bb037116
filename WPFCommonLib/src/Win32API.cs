using System;
using System.Runtime.InteropServices;

namespace WPFCommonLib
{
    /// <summary>
    /// Win32 API の DLL インポート クラス
    /// </summary>
    public static class Win32API
    {
        /// <summary>
        /// メモリ ブロックを指定した値で埋めます。
        /// </summary>
        /// <param name="destination">埋めるメモリ ブロックの先頭</param>
        /// <param name="length">埋めるバイト数</param>
        /// <param name="fill">埋める値</param>
        [DllImport("kernel32.dll", EntryPoint = "RtlFillMemory")]
        public static extern void FillMemory(IntPtr destination, uint length, byte fill);
    }
}
