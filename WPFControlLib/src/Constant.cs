namespace WPFControlLib
{
    /// <summary>
    /// 定数
    /// </summary>
    internal sealed class Constant
    {
        /// <summary>リソースファイルパス</summary>
        internal const string RESOURCE_DICTIONARY_PATH = "pack://application:,,,/WPFControlLib;component/App_Data/{0}/WPFControlLibDictionary.xaml";

        /// <summary>正規表現 ASCIIではない文字</summary>
        internal const string REGEX_PATTERN_EXCEPT_ASCII = @"[^\x01-\x7F]+";

        /// <summary>正規表現 数値以外の文字</summary>
        internal const string REGEX_PATTERN_EXCEPT_NUM = @"[^0-9\r\n]+";

        /// <summary>正規表現 IPアドレス以外の文字</summary>
        internal const string REGEX_PATTERN_EXCEPT_IP_ADDRESS = @"[^0-9\r\n\.]+";
    }
}
