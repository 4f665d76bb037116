namespace WPFCommonLib
{
    /// <summary>
    /// 画像の種類
    /// </summary>
    /// <remarks>小文字にした名前 (bmp・tif・png) をファイルの拡張子として使います。</remarks>
    public enum ImageType
    {
        /// <summary>
        /// 複数ページの TIFF
        /// </summary>
        MultiTIFF,
        /// <summary>
        /// 1 ページの TIFF
        /// </summary>
        SingleTIFF,
        /// <summary>
        /// PNG
        /// </summary>
        Png,
        /// <summary>
        /// ビットマップ
        /// </summary>
        bmp,
        /// <summary>
        /// TIFF
        /// </summary>
        tif,
    }
}
