/*
 * Gives derived classes locked, whole-file loading and saving of a DataSet as XML. ReadXml and
 * WriteXml take the same per-instance lock, so on one object a read and a write never overlap, and
 * each opens the file with no sharing. Both report every caught exception to the Trace subscribers
 * first; an IOException then becomes a false return, while any other exception propagates to the
 * caller.
 */
namespace CommonLib
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// IO XMLの基底クラス
    /// </summary>
    public abstract class IOXmlBase
    {
#pragma warning disable 1591
        /// <summary>
        /// 排他用オブジェクト
        /// </summary>
        private readonly object _lockObject = new object();
#pragma warning restore 1591
        /// <summary>
        /// 通知用デリゲート
        /// </summary>
        private event Action<object> _trace = delegate { return; };
        /// <summary>
        /// 通知用イベント
        /// </summary>
        protected event Action<object> Trace
        {
            // Subscribers go to the private event, which starts with an empty handler so _trace
            // can be invoked without a null check.
            add { this._trace += value; }
            remove { this._trace -= value; }
        }

        /// <summary>
        /// Loads the XML file at path into ds, with XmlReadMode.Auto choosing how schema and data
        /// are read; returns true on success and false when the file can't be opened or read.
        /// </summary>
        protected bool ReadXml(DataSet ds, string path)
        {
            // The lock is per instance, so two objects can still open the same file together; the
            // FileShare.None open then makes the later one fail with an IOException.
            lock (this._lockObject)
            {
                try
                {
                    // ファイルを開く
                    using (var stream_ = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        // XmlReaderSettings設定
                        var settings_ = new XmlReaderSettings() { CloseInput = true };
                        // XMLリーダー作成
                        using (var xmlReader_ = XmlReader.Create(stream_, settings_))
                        {
                            // DataSetにXML情報を読み込む
                            ds.ReadXml(xmlReader_, XmlReadMode.Auto);
                        }
                    }
                    return true;
                }
                catch (IOException exception_)
                {
                    this._trace(exception_);
                    // A missing or locked file ends here as false rather than as an exception.
                    return false;
                }
                catch (Exception exception_)
                {
                    this._trace(exception_);
                    // Errors that are not IOException, such as an access denial or malformed XML,
                    // reach the caller after being traced.
                    throw exception_;
                }
            }
        }

        /// <summary>
        /// Saves ds to path, replacing any existing file, as UTF-8 XML indented with four spaces;
        /// returns true when written and false on an IOException.
        /// </summary>
        protected bool WriteXml(DataSet ds, string path)
        {
            lock (this._lockObject)
            {
                try
                {
                    // ファイルを開く
                    using (var stream_ = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // XmlWriterSettingsを設定
                        var settings_ = new XmlWriterSettings()
                        {
                            Encoding = Constant.IO_XML_ENCODING,
                            CloseOutput = true,
                            Indent = Constant.IO_XML_INDENT,
                            IndentChars = Constant.IO_XML_INDENTCHARS,
                        };
                        // XMLライター作成
                        using (var xmlWriter_ = XmlWriter.Create(stream_, settings_))
                        {
                            xmlWriter_.WriteStartDocument(standalone: true);
                            ds.WriteXml(xmlWriter_);
                            xmlWriter_.WriteEndDocument();
                        }
                    }
                    return true;
                }
                catch (IOException exception_)
                {
                    this._trace(exception_);
                    // A locked file or missing directory is reported as false, as in ReadXml.
                    return false;
                }
                catch (Exception exception_)
                {
                    this._trace(exception_);
                    throw exception_;
                }
            }
        }
    }
}
