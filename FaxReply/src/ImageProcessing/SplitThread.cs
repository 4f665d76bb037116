/*
 * Splits a multi-page image file into one TIFF file per page in the page-image work folder, on a
 * ThreadBase worker. RunMethod decodes the file, saves each frame under a name built from its page
 * number, and counts the saved pages. It then reports the count and folder through the callback
 * unless the run was canceled; any exception turns the reported count into 0. IsDone is set after
 * the callback returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using CommonLib;
using FaxReply.App_Code;
using FaxReply.Trace;
using WPFCommonLib;

namespace FaxReply.ImageProcessing
{
    /// <summary>
    /// Work runs on a ThreadBase thread; the result is delivered only through the completion
    /// callback.
    /// </summary>
    public sealed class SplitThread : ThreadBase
    {
        #region フィールド

        // 分割する受信文書 (複数ページの TIFF)
        private readonly string _filePath;

        // 分割完了時の処理 (ページ数、保存先) 。失敗時はページ数 0
        private readonly Action<int, string> _splitCompleted;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="filePath">分割する受信文書</param>
        /// <param name="splitCompleted">分割完了時の処理</param>
        public SplitThread(string filePath, Action<int, string> splitCompleted)
        {
            _filePath = filePath;
            _splitCompleted = splitCompleted;

            // The thread name comes from the constructor's reflected method description, and trace
            // output from the base class is routed to the application trace.
            Name = MethodBase.GetCurrentMethod().ToString();
            Trace += ApplicationTrace.Write;
        }

        #endregion

        #region プロセス番号に割り振られたメソッド

        /// <summary>
        /// 受信文書をページごとの TIFF (DownloadDoc-000s.tif ～) に分割し、作業フォルダーに保存する
        /// </summary>
        protected override void RunMethod()
        {
            ApplicationTrace.Write("***** SplitThread Start. *****");

            string saveDir = Constant.PATH_DEFAULT_PIC_WORK_FOLDER;
            // pageNum counts saved pages and is also the next file's index, so the first page is
            // saved with index 0.
            int pageNum = 0;

            try
            {
                CommonLib.Utility.MakeDir(saveDir);

                using (var stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // OnLoad reads the image data while decoding, and PreservePixelFormat keeps
                    // each frame's original pixel format when it is saved.
                    BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                    foreach (BitmapFrame frame in decoder.Frames)
                    {
                        // Cancellation is checked before each page; pages already written stay in
                        // the folder.
                        if (IsCanceled)
                        {
                            break;
                        }

                        // The file name comes from the format string filled with pageNum, with its
                        // extension replaced by the lowercased enum name, "tif".
                        string pagePath = CommonLib.Utility.CorrectFolderPath(saveDir) +
                                          Path.ChangeExtension(string.Format(Constant._SAVEFILE_FORMAT, pageNum),
                                                               ImageType.tif.ToString().ToLower());
                        WPFCommonLib.Utility.SaveImageToFile(frame, pagePath, Constant.LOAD_IMAGE_TYPE);
                        pageNum++;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationTrace.Write(TraceEventType.Critical, ex);
                // Any failure resets the count to 0, so the callback reports failure even if some
                // pages were already saved.
                pageNum = 0;
            }

            // A canceled run never calls the callback, whether or not an exception occurred.
            if (!IsCanceled)
            {
                _splitCompleted(pageNum, saveDir);
            }

            IsDone = true;

            ApplicationTrace.Write(string.Format("***** SplitThread ({0} pages) End. *****", pageNum));
        }

        #endregion
    }
}
