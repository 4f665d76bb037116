/*
 * Holds UI constants: the resource keys of the ascending and descending grid header templates, the
 * attribute key name for UI data, and the zero-based option enums used by the editing tools. The
 * Colors, EraseMode and FontStyle members follow the same order as the CMB color, eraser and style
 * keys in WordingID.
 */
namespace FaxReply.UI.App_Code {
    /// <summary>
    /// UI関連定数管理クラス
    /// </summary>
    public sealed class UIConstant {

        // 定義済みデータテンプレートリソース識別キー
        public const string RESOURCE_KEY_GRID_HEADER_ASC = "DataTemplate_GridViewHeaderAscending";
        public const string RESOURCE_KEY_GRID_HEADER_DESC = "DataTemplate_GridViewHeaderDescending";

        #region UIData定数キー

        public const string UIDATA_ATTRIBUTE_KEY = "Key";

        #endregion UIData定数キー

        #region クラス定数

        /// <summary>
        /// 色定義
        /// </summary>
        public enum Colors {
            /// <summary>
            /// The values run from 0 to 8 in the same order as CMB_BLACK through CMB_TRANSPARENT
            /// (CMB00000 to CMB00008).
            /// </summary>
            Black = 0,
            Blue = 1,
            Red = 2,
            Magenta = 3,
            Green = 4,
            Cyan = 5,
            Yellow = 6,
            White = 7,
            Transparent = 8
        }

        /// <summary>
        /// 消しゴムタイプ
        /// </summary>
        public enum EraseMode {
            Point = 0,
            Stroke = 1
        }

        /// <summary>
        /// フォントサイズ定義
        /// </summary>
        public enum FontSize {
            /// <summary>
            /// Each value is a list position, not a point size. P14 is 3 because there is no P13,
            /// and P36 is 11 because sizes jump from 28 to 36.
            /// </summary>
            P10 = 0,
            P11 = 1,
            P12 = 2,
            P14 = 3,
            P16 = 4,
            P18 = 5,
            P20 = 6,
            P22 = 7,
            P24 = 8,
            P26 = 9,
            P28 = 10,
            P36 = 11
        }


        /// <summary>
        /// フォントスタイル
        /// </summary>
        public enum FontStyle {
            Normal = 0,
            Bold = 1,
            Italic = 2
        }


        /// <summary>
        /// ペン太さ定義
        /// </summary>
        public enum PenStyle {
            /// <summary>
            /// Value 1 is named Bold here, while the width wording keys are CMB_THICK and CMB_THIN.
            /// </summary>
            Normal = 0,
            Bold = 1,
            Thin = 2
        }

        #endregion クラス定数
    }
}
