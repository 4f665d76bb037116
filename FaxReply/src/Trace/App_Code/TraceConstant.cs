/*
 * Fixed text for the trace log: markers that bracket a function's start and end, captions before
 * class and function names, the timestamp format, a banner that opens a trace session, and stock
 * failure messages.
 */
namespace FaxReply.Trace.App_Code {

    public sealed class TraceConstant {

        public const string START_FUNC_SIGNAL      = "(START_FUNC)";
        public const string END_FUNC_SIGNAL        = "(END_FUNC)";
        public const string CLASS_NAME_CAPTION     = "@Class Name-> ";
        public const string FUNC_NAME_CAPTION      = "@Func Name-> ";
        /// <summary>
        /// Uses a 24-hour clock with milliseconds. In .NET custom formats, "/" is replaced by the
        /// current culture's date separator.
        /// </summary>
        public const string TRACE_DATETIME_FORMAT  = "yyyy/MM/dd HH:mm:ss.fff";
        /// <summary>
        /// The leading and trailing CRLF keep the banner on its own line, apart from the entries
        /// around it.
        /// </summary>
        public const string FIRST_SIGNAL           = "\r\n#############################################################" +
                                                     " 【 B e g i n   T r a c e 】 " +
                                                     "#############################################################\r\n";
        public const string ABNORMAL_COMMAND_LINE_ARGS          = "Abnormal Command Line Args";
        public const string FAILED_TO_READ_WORDING_FILE         = "Failed to read Wording File";
        /// <summary>
        /// This message ends at "in" and reads as complete only with a location after it.
        /// </summary>
        public const string FAILED_TO_DELETE_FILES              = "Failed to delete files in";
        public const string FAILED_TO_SET_WORDING               = "Failed to set Wording";
        public const string FAILED_TO_SEARCH_DOWNLOAD_DOCUMENT  = "Failed to search download document";
        public const string FAILED_TO_INITIALIZE_DB             = "Failed to initialize DB";
        public const string EXCEPTION_ON_DOWNLOAD_DOCUMENT      = "Exception is occured on downloading the document";
        public const string ABNORMAL_ARGUMENT                   = "Abnormal Function Args";
    }
}
