/*
 * Static helpers that desktop tools call directly, with no instance state except one shared stack
 * of stopwatches. File checks and deletes report failure as false instead of throwing, and the
 * delete overloads narrow down to DeleteFile, so a folder or pattern becomes a list of paths
 * deleted one by one. StartTimer and StopTimer must be called in matched pairs, since each stop
 * pops the most recently started stopwatch. Byte counting measures text as it would be encoded in
 * Shift_JIS, line by line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;


namespace CommonLib
{
    /// <summary>
    /// Utility Class. 
    /// </summary>
    public class Utility
    {

        #region File

        /// <summary>
        /// Existance check of File path valid.
        /// </summary>
        public static bool IsValidFile(string filePath)
        {
            // Opening the file for reading proves it exists, the path is well formed and access is
            // allowed; any exception, such as a missing file, a lock or denied access, becomes
            // false instead of reaching the caller.
            try
            {
                using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    return !(stream == null);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A file is read in binary form, and byte sequence is returned.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>Read byte sequence</returns>
        public static byte[] GetFileBytes(string filePath)
        {
            byte[] fileByte = null;

            // The buffer is sized from the stream length, so the whole file is requested in one
            // read; exceptions such as a missing file are not caught here and reach the caller.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                fileByte = new byte[fileStream.Length];
                fileStream.Seek(0, SeekOrigin.Begin);
                fileStream.Read(fileByte, 0, (int)fileStream.Length);
            }

            return fileByte;
        }

        /// <summary>
        /// Create directory. 
        /// </summary>
        /// <param name="path">Directory path</param>
        public static void MakeDir(string path)
        {
            DirectoryInfo di = new DirectoryInfo(path);
            // Create also makes any missing parent folders and does nothing if the folder already
            // exists.
            di.Create();
        }

        /// <summary>
        /// Create file. 
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="contents">Text contents</param>
        /// <param name="encoding">Character code</param>
        public static void MakeFile(string path, string contents, Encoding encoding)
        {
            // An existing file is left unchanged, so the contents are written only when the file
            // is being created.
            if (!File.Exists(path))
            {
                File.AppendAllText(path, contents, encoding);
            }
        }


        /// <summary>
        /// Delete all files in folder
        /// </summary>
        /// <param name="folderPath">Folder path</param>
        public static bool DeleteFilesInDir(string folderPath)
        {
            return DeleteFilesInDir(folderPath, "*.*");
        }

        /// <summary>
        /// Delete all files in folder
        /// </summary>
        /// <param name="folderPath">Folder path</param>
        /// <param name="searchPattern">File search pattern. (ex:"*.txt")</param>
        public static bool DeleteFilesInDir(string folderPath, string searchPattern)
        {
            return DeleteFilesInDir(folderPath, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Delete all files in folder
        /// </summary>
        /// <param name="folderPath">Folder path</param>
        /// <param name="searchPattern">File search pattern</param>
        /// <param name="searchOption">Directory search pattern</param>
        public static bool DeleteFilesInDir(string folderPath, string searchPattern, SearchOption searchOption)
        {
            bool ret = false;

            // A missing folder gives false. An existing folder with no matching files also gives
            // false, because DeleteFiles rejects an empty array.
            if (Directory.Exists(folderPath))
            {
                ret = DeleteFiles(Directory.GetFiles(folderPath, searchPattern, searchOption));
            }

            return ret;
        }

        /// <summary>
        /// file path delete of array.
        /// </summary>
        /// <param name="filePath">File path Array</param>
        public static bool DeleteFiles(params string[] filePath)
        {

            // Null, an empty array, or a single blank path all give false before anything is
            // deleted; for example DeleteFiles(" ") returns false.
            bool ret = (filePath != null) && (filePath.Length > 0) && (!filePath.Length.Equals(1) || !filePath[0].Trim().Equals(""));

            if (ret)
            {
                foreach (string path in filePath)
                {
                    // The non-short-circuit &= keeps deleting the remaining paths after a failure,
                    // and the result stays true only if every file was deleted.
                    ret &= DeleteFile(path);
                }
            }

            return ret;
        }

        /// <summary>
        /// file path delete
        /// </summary>
        /// <param name="filePath">File path</param>
        public static bool DeleteFile(string filePath)
        {
            bool ret = false;

            // A path that does not exist counts as a failure. An exception from File.Delete, such
            // as one for a read-only or locked file, is swallowed and also gives false.
            if (File.Exists(filePath))
            {

                try
                {
                    File.Delete(filePath);
                    ret = true;
                }
                catch
                {
                }
            }
            return ret;
        }

        #endregion

        #region Directory

        /// <summary>
        /// Returns the folder path ending with a path separator (used when concatenating it to a path and using it in the next process)
        /// </summary>
        public static string CorrectFolderPath(string folderPath)
        {

            // Null or empty means the current directory. The recursion ends because that path is
            // never empty, and it then gets the separator too.
            if (folderPath == null || folderPath.Length == 0)
            {
                return CorrectFolderPath(Environment.CurrentDirectory);
            }


            // For example "C:\temp" becomes "C:\temp\", while "C:\temp\" is returned as it is.
            if (folderPath[folderPath.Length - 1] != '\\')
            {
                return folderPath + @"\";
            }

            return folderPath;
        }

        #endregion

        #region Timer

        /// <summary>
        /// Stop Watch list.
        /// </summary>
        private static readonly Stack<Stopwatch> _stackWatch = new Stack<Stopwatch>();

        /// <summary>
        /// Start time measurement
        /// </summary>
        public static void StartTimer()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Pushing onto the shared stack lets timers nest. With Start A, then Start B, the
            // first StopTimer returns B's time and the second returns A's.
            _stackWatch.Push(sw);
        }

        /// <summary>
        /// Stop time measurement. Return a value.
        /// </summary>
        public static TimeSpan StopTimer()
        {

            TimeSpan ts = TimeSpan.Zero;

            // A call with no timer on the stack returns TimeSpan.Zero instead of throwing.
            if (_stackWatch.Count > 0)
            {
                Stopwatch sw = _stackWatch.Pop();

                if (sw != null && sw.IsRunning)
                {
                    sw.Stop();

                    ts = sw.Elapsed;

                    sw = null;
                }
            }

            return ts;

        }

        #endregion

        #region Error Message

        /// <summary>
        /// Message is created from exception information.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <returns>Error Message</returns>
        public static string CreateErrorMessage(Exception ex)
        {
            return CreateErrorMessage(ex, "");
        }

        /// <summary>
        /// Message is created from exception information.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="extraMessage">Additional Message</param>
        /// <returns>Error Message</returns>
        public static string CreateErrorMessage(Exception ex, string extraMessage)
        {

            StringBuilder sb = new StringBuilder();

            // The extra message, when not blank, heads the report above a separator line and an
            // empty line. extraMessage must not be null, because Trim is called on it.
            if (!extraMessage.Trim().Equals(""))
            {
                sb.AppendLine(extraMessage);
                sb.AppendLine("――――――――");
                sb.AppendLine();
            }

            sb.AppendLine("Error Occurred.");
            sb.AppendLine();

            sb.AppendLine("***** Error Contents *****");
            sb.AppendLine(ex.Message);
            sb.AppendLine();

            // An exception that was never thrown has no stack trace, so for such an exception the
            // report ends after the message.
            if (ex.StackTrace != null && !ex.StackTrace.Trim().Equals(""))
            {
                sb.AppendLine("***** Stack Trace *****");
                sb.AppendLine(ex.StackTrace);
            }

            return sb.ToString();

        }

        #endregion

        #region String corresponding to double-byte / Surrogate pair

        /// <summary>
        /// Number of bytes is calculated when character chain handles as Shift_JIS.
        /// </summary>
        public static int GetByteLength(string value)
        {
            // Single-byte characters count 1 and double-byte Japanese characters count 2, so "aあ"
            // gives 3.
            Encoding encoding = Encoding.GetEncoding("Shift_JIS");

            byte[] bytes = encoding.GetBytes(value);

            return bytes.Length;
        }

        /// <summary>
        /// Returns the byte length of the longest line in the argument.
        /// </summary>
        public static int GetMaxByteLengthOfLine(string value)
        {

            // Splitting on '\r' and '\n' separately turns each "\r\n" into two entries with an
            // empty one between them; the empty entry counts 0 and cannot change the maximum. For
            // example "ab\r\nあ" yields "ab", "" and "あ" with 2, 0 and 2 bytes, so the result is 2.
            string[] commentLines = value.Split(new char[] { '\r', '\n' });

            // An empty string splits into one empty entry, so the result is 0.
            int maxLength = 0;

            for (int i = 0; i < commentLines.Length; i++)
            {
                maxLength = Math.Max(maxLength, GetByteLength(commentLines[i]));
            }

            return maxLength;
        }

        #endregion

        /// <summary>
        /// Angle adding. The result is taken modulo 360.
        /// </summary>
        public static double AddAngle(double baseValue, double addValue)
        {
            // For example 350 plus 20 gives 370, and 370 % 360 gives 10.
            return ((baseValue + addValue) % 360.0);
        }

        public static bool IsNullOrEmptyWithTrim(string value)
        {
            // Whitespace-only text counts as empty, so "  " gives true.
            return (value == null || value.Trim().Equals(""));
        }


        /// <summary>
        /// I replace the parameter.
        /// </summary>
        /// <typeparam name="T">Type of comparing data</typeparam>
        /// <param name="param1">Parameter1</param>
        /// <param name="param2">Parameter2</param>
        public static void Swap<T>(ref T param1, ref T param2)
        {
            // The temporary copy keeps param1's value while param1 is overwritten; for example
            // a=1, b=2 ends as a=2, b=1.
            T work = param1;
            param1 = param2;
            param2 = work;
        }

        public static void DisposeThread(params ThreadBase[] threads)
        {
            foreach (ThreadBase thread in threads)
            {
                // Null entries are skipped, so callers can pass threads that were never created.
                if (thread != null)
                {
                    thread.Dispose();
                }
            }
        }

    }
}
