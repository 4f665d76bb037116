/*
 * Writes a BMP image of a given size and resolution in which every pixel is opaque white.
 * MakeWhiteBMP returns false for bad arguments. Otherwise it fills a 32-bit BGRA buffer with 255
 * bytes, wraps it in a WPF bitmap with the DPI rounded up, and saves it through a BMP encoder,
 * replacing any file already at the path.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows;

using FaxReply.Trace;
using FaxReply.App_Data;
using FaxReply.Configuration;
using WPFCommonLib;
using FaxReply.DataControl;
using FaxReply.App_Code;
namespace FaxReply.ImageProcessing 
{
    public static class ImageUtility
    {
        public static bool MakeWhiteBMP(string image_path, int target_width, int target_height, double target_dpi_x, double target_dpi_y)
        {
            // A null or empty path returns false before any buffer is allocated or any file is
            // touched.
            if (image_path == null || image_path.Length <= 0)
            {
                return false;
            }
            if (target_width <= 0 || target_height <= 0 || target_dpi_x <= 0 || target_dpi_y <= 0)
            {
                return false;
            }
            // Bgra32 takes four bytes per pixel, so a 100 x 50 image needs 20,000 bytes.
            byte[] image = new byte[target_width * target_height * 4];
            // The buffer is pinned so its address stays fixed while the native fill writes through
            // the pointer. With every byte at 255, each pixel has blue, green, red and alpha all
            // at 255.
            GCHandle pinned = GCHandle.Alloc(image, GCHandleType.Pinned);
            IntPtr pimage = Marshal.UnsafeAddrOfPinnedArrayElement(image, 0);
            Win32API.FillMemory(pimage, (UInt32)(target_width * target_height * 4), 255);
            pinned.Free();
            // Fractional resolutions are rounded up, so 199.5 dpi is written as 200.
            double xDpi = Math.Ceiling(target_dpi_x);
            double yDpi = Math.Ceiling(target_dpi_y);
            System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Bgra32;
            // This is the number of bytes per row, rounded up to whole bytes. At 32 bits per
            // pixel, a width of 100 gives (3200 + 7) / 8 = 400.
            int rawStride = (target_width * format.BitsPerPixel + 7) / 8;
            BitmapSource source = BitmapSource.Create(target_width, target_height, xDpi, yDpi, format, null, image, rawStride);
            BitmapFrame frame = BitmapFrame.Create(source);
            // FileMode.Create overwrites an existing file, and true is returned only after the
            // encoder has saved.
            using (FileStream stream = new FileStream(image_path, FileMode.Create))
            {
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(frame);
                encoder.Save(stream);
            }
            return true;
        }
    }
}
