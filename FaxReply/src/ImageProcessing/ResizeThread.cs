/*
 * Builds a PNG thumbnail for one received fax page on a worker derived from ThreadBase. RunMethod
 * reads the page image from ReceiveSheet.ORG_PATH and decodes it at the size passed to the
 * constructor. It converts the image to Bgr24 and writes it as PNG into the save directory,
 * creating that directory first when it is absent. The thumbnail path is written back into the
 * shared ReceiveSheet object, so any caller holding the same sheet sees THUMB_PATH after the run,
 * and IsDone marks completion.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using CommonLib;
using FaxReply.App_Code;
using FaxReply.App_Data;
using FaxReply.Trace;
using WPFCommonLib;

namespace FaxReply.ImageProcessing
{
    public sealed class ResizeThread : ThreadBase
    {
        #region プロパティ

        /// <summary>
        /// 取込んだFAXを特定できる情報を取得
        /// </summary>
        public WRK_RECEIVESHEET ReceiveSheet
        {
            get;
            private set;
        }

        #endregion

        #region フィールド

        // 保存先
        private readonly string _saveDir;

        // リサイズ後のサイズ
        private readonly Size _resizedSize = new Size();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="receiveSheet">FAX読取りで使用する情報</param>
        /// <param name="resizedSize">リサイズ後のサイズ</param>
        /// <param name="saveDir">保存先</param>
        public ResizeThread(WRK_RECEIVESHEET receiveSheet, string saveDir, Size resizedSize)
        {
            ReceiveSheet = receiveSheet;

            // 保存先
            _saveDir = saveDir;

            // リサイズ後のサイズ
            _resizedSize = resizedSize;

            // Names the thread after the constructor's signature string and routes its Trace event
            // to the application trace log.
            Name = MethodBase.GetCurrentMethod().ToString();
            Trace += ApplicationTrace.Write;
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 破棄時にトレースを出力する
        /// </summary>
        protected override void OnDisposing()
        {
            // PAGE_NO is padded to two digits in the trace, so page 3 prints as 03.
            ApplicationTrace.Write(string.Format("***** ResizeThread (PAGE_NO = {0:d2}) Disposed. *****",
                                                 ReceiveSheet.PAGE_NO));

            base.OnDisposing();
        }

        #endregion

        #region プロセス番号に割り振られたメソッド

        protected override void RunMethod()
        {
            ApplicationTrace.Write(string.Format("***** ResizeThread (PAGE_NO = {0:d2}) Start. *****",
                                                 ReceiveSheet.PAGE_NO));

            // 代表イメージの保存先ディレクトリがなかったら作成しておく
            if (!Directory.Exists(_saveDir))
            {
                CommonLib.Utility.MakeDir(_saveDir);
            }

            // The file index is PAGE_NO minus one, so page 1 becomes index 0 in _SAVEFILE_FORMAT;
            // the extension is then replaced with "png", the lowercased enum name, matching the
            // format used when saving below.
            ReceiveSheet.THUMB_PATH = CommonLib.Utility.CorrectFolderPath(_saveDir) +
                                      Path.ChangeExtension(
                                          string.Format(Constant._SAVEFILE_FORMAT, ReceiveSheet.PAGE_NO - 1),
                                          ImageType.Png.ToString().ToLower());

            // 外部ファイルからイメージを読み込む。
            var tempSource = WPFCommonLib.Utility.GetBitmapImage(ReceiveSheet.ORG_PATH,
                                                                 BitmapCacheOption.OnLoad,
                                                                 BitmapCreateOptions.DelayCreation,
                                                                 _resizedSize);

            // Pixel format を Bgr24 に変換しておく
            var wbmp = WPFCommonLib.Utility.GetConvertedBitmap(tempSource, System.Windows.Media.PixelFormats.Bgr24);

            // 元ファイルと異なるパスにサムネイルを保存する。
            WPFCommonLib.Utility.SaveImageToFile(wbmp, ReceiveSheet.THUMB_PATH, ImageType.Png);

            // Set only after the PNG is saved; an exception earlier in this method leaves IsDone
            // false.
            IsDone = true;

            ApplicationTrace.Write(string.Format("***** ResizeThread (PAGE_NO = {0:d2}) End. *****",
                                                 ReceiveSheet.PAGE_NO));
        }

        #endregion
    }
}
