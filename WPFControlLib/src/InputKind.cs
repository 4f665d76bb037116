namespace WPFControlLib
{
    /// <summary>
    /// 入力種別
    /// </summary>
    public enum InputKind
    {
        /// <summary>
        /// 制限なし
        /// </summary>
        NoLimit = 0,
        /// <summary>
        /// ASCII文字のみ
        /// </summary>
        Ascii = 1,
        /// <summary>
        /// 数字のみ
        /// </summary>
        NumOnly = 2,
        /// <summary>
        /// IPアドレス
        /// </summary>
        IpAddress = 3,
    }
}
