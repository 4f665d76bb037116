/*
 * Static helpers for WPF images and windows. GetBitmapImage first reads the pixel size through
 * GetImageSize, then decodes the file scaled to fit a box while keeping the aspect ratio.
 * GetImageSize and GetImageResolution share ReadFirstFrame, which opens the file read-only and
 * reads only frame 0. SaveImageToFile chooses an encoder by ImageType and writes a single frame.
 * Returned images are frozen so other threads can use them. GetActiveWindowToSync reads the window
 * list on the UI dispatcher.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPFCommonLib
{
    /// <summary>
    /// WPF の画像・ウィンドウ操作の補助クラス
    /// </summary>
    public static class Utility
    {
        #region 画像

        /// <summary>
        /// 画像ファイルを読み込み、縦横比を保ったまま指定サイズに収めた画像を返します。
        /// </summary>
        /// <param name="path">画像ファイルのパス</param>
        /// <param name="cacheOption">キャッシュ方法</param>
        /// <param name="createOptions">作成方法</param>
        /// <param name="size">収めるサイズ (ピクセル)</param>
        /// <returns>読み込んだ画像 (Freeze 済みのため他スレッドからも使えます)</returns>
        public static BitmapImage GetBitmapImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOptions, Size size)
        {
            // The file is opened twice: once here for the size, and again by the decode below.
            Size pixelSize = GetImageSize(path);

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = cacheOption;
            image.CreateOptions = createOptions;
            // 片方の辺だけデコード サイズを指定すると、もう片方は縦横比を保って決まる
            if (pixelSize.Width * size.Height >= pixelSize.Height * size.Width)
            {
                // The cast truncates any fractional part of the box size.
                image.DecodePixelWidth = (int)size.Width;
            }
            else
            {
                image.DecodePixelHeight = (int)size.Height;
            }
            // GetFullPath turns a relative path into an absolute one, resolved against the current
            // directory, so the Uri is built from a full path.
            image.UriSource = new Uri(Path.GetFullPath(path));
            image.EndInit();
            // Freeze must follow EndInit; it makes the image immutable so threads other than its
            // creator can read it.
            image.Freeze();

            return image;
        }

        /// <summary>
        /// 画像を指定したピクセル形式に変換して返します。
        /// </summary>
        /// <param name="source">変換元の画像</param>
        /// <param name="format">変換後のピクセル形式</param>
        /// <returns>変換後の画像 (Freeze 済み)</returns>
        public static BitmapSource GetConvertedBitmap(BitmapSource source, PixelFormat format)
        {
            // No palette and an alpha threshold of 0 are passed.
            var converted = new FormatConvertedBitmap(source, format, null, 0d);
            converted.Freeze();

            return converted;
        }

        /// <summary>
        /// 画像を種類に合ったエンコーダーでファイルに保存します。
        /// </summary>
        /// <param name="source">保存する画像</param>
        /// <param name="path">保存先のパス</param>
        /// <param name="type">画像の種類</param>
        public static void SaveImageToFile(BitmapSource source, string path, ImageType type)
        {
            BitmapEncoder encoder;
            switch (type)
            {
                case ImageType.Png:
                    encoder = new PngBitmapEncoder();
                    break;
                case ImageType.bmp:
                    encoder = new BmpBitmapEncoder();
                    break;
                // MultiTIFF, SingleTIFF, tif and any other value all get the TIFF encoder.
                default:
                    // MultiTIFF・SingleTIFF・tif
                    encoder = new TiffBitmapEncoder();
                    break;
            }
            // Only one frame is added, so even MultiTIFF output holds a single page.
            encoder.Frames.Add(BitmapFrame.Create(source));

            // FileMode.Create overwrites an existing file at the path.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// 画像ファイル (1 ページ目) のピクセル幅・高さを返します。
        /// </summary>
        /// <param name="path">画像ファイルのパス</param>
        /// <returns>Width = 幅、Height = 高さ</returns>
        public static Size GetImageSize(string path)
        {
            // Size is used here as a pair of pixel counts, not device-independent units.
            return ReadFirstFrame(path, frame => new Size(frame.PixelWidth, frame.PixelHeight));
        }

        /// <summary>
        /// 画像ファイル (1 ページ目) の解像度 (DPI) を返します。
        /// </summary>
        /// <param name="path">画像ファイルのパス</param>
        /// <returns>Width = 横の DPI、Height = 縦の DPI</returns>
        public static Size GetImageResolution(string path)
        {
            return ReadFirstFrame(path, frame => new Size(frame.DpiX, frame.DpiY));
        }

        /// <summary>
        /// 画像ファイルの 1 ページ目をヘッダーだけ読み、値を取り出します。
        /// </summary>
        private static Size ReadFirstFrame(string path, Func<BitmapFrame, Size> read)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Only frame 0 is read, and the value is taken before the stream is closed.
                return read(BitmapDecoder.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames[0]);
            }
        }

        #endregion

        #region ウィンドウ

        /// <summary>
        /// アプリケーションのアクティブなウィンドウ (なければメイン ウィンドウ) を、
        /// どのスレッドからでも UI スレッド経由で取得します。
        /// </summary>
        /// <returns>ウィンドウ。アプリケーションがなければ null</returns>
        public static Window GetActiveWindowToSync()
        {
            Application application = Application.Current;
            // Without a WPF Application there is no dispatcher to use, so null is returned.
            if (application == null)
            {
                return null;
            }

            // Invoke blocks the caller until the UI thread runs the lookup; with no active window
            // it falls back to MainWindow, which may itself be null.
            return application.Dispatcher.Invoke(() =>
                application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application.MainWindow);
        }

        #endregion
    }
}
