using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Ink;
using System.Windows;
using WPFCommonLib;
using FaxReply.App_Data;

namespace FaxReply.ImageProcessing
{
    /// <summary>
    /// 画像合成の対象ページのデータをまとめたクラスです。
    /// </summary>
    public sealed class SynthesizeDataWrapper
    {
        /// <summary>
        /// 複数行テキストボックスの編集テキストデータです。
        /// </summary>
        public InputTextDataCollection InputTextData_MultiTextBox;

        /// <summary>
        /// 読み込み時のデータを取得または設定します。
        /// </summary>
        public WRK_RECEIVESHEET ReceiveSheet { get; set; }

        /// <summary>
        /// 保存先のフルパスを取得または設定します。
        /// </summary>
        public string SaveFilePath { get; set; }

        /// <summary>
        /// 保存時のタイプを取得または設定します。
        /// </summary>
        public ImageType SaveType { get; set; }

        /// <summary>
        /// 画面表示サイズを取得または設定します。
        /// </summary>
        public Size DisplaySize { get; set; }

        /// <summary>
        /// 画像編集データを取得または設定します。
        /// </summary>
        public ReadOnlyCollection<Stroke> Strokes { get; set; }

        /// <summary>
        /// 編集テキストデータを取得または設定します。
        /// </summary>
        public ReadOnlyCollection<InputTextDataWrapper> InputTextData { get; set; }
        
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SynthesizeDataWrapper()
        {
        }

        /// <summary>
        /// パラメータを取るパブリックコンストラクタです。
        /// </summary>
        /// <param name="receiveSheet"> 読み込み時のデータ</param>
        /// <param name="saveFilePath"> 保存先のフルパス </param>
        /// <param name="saveType">保存時のタイプ</param>
        /// <param name="displaySize">画面表示サイズ</param>
        /// <param name="strokes">画像編集データ</param>
        /// <param name="inputTextData">編集テキストデータ</param>
        public SynthesizeDataWrapper(WRK_RECEIVESHEET receiveSheet, string saveFilePath, ImageType saveType, Size displaySize,
                                     IEnumerable<Stroke> strokes, IEnumerable<InputTextDataWrapper> inputTextData)
        {
            ReceiveSheet = receiveSheet;
            SaveFilePath = saveFilePath;
            SaveType = saveType;
            DisplaySize = displaySize;
            Strokes = new ReadOnlyCollection<Stroke>(strokes.ToList());
            InputTextData = new ReadOnlyCollection<InputTextDataWrapper>(inputTextData.ToList());
        }
    }
}
