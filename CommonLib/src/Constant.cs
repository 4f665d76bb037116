namespace CommonLib
{
    using System.Text;

    /// <summary>
    /// 定数クラス
    /// </summary>
    internal sealed class Constant
    {
        #region IO ディレクトリ・ファイル名・拡張子
        /// <summary>
        /// IOライブラリのXML出力時インデント
        /// </summary>
        internal const bool IO_XML_INDENT = true;
        /// <summary>
        /// IOライブラリのXML出力時インデント文字列
        /// </summary>
        internal const string IO_XML_INDENTCHARS = "    ";
        /// <summary>
        /// IOライブラリのXML出力時文字エンコーディング
        /// </summary>
        internal static Encoding IO_XML_ENCODING { get { return Encoding.UTF8; } }
        #endregion IO ディレクトリ・ファイル名・拡張子

    }
}
