/*
 * Keeps the application settings, each in its own DataFieldBase-derived holder, and moves them to
 * and from an XML file. The constructor sets defaults for every holder. Load reads the user file,
 * or the default file if the user file is absent, into a one-table DataSet whose columns
 * ConfigUtility builds from this object's fields, then hands that table to
 * ConfigUtility.LoadDataField. Save builds the same schema and always writes to the user path.
 * Configurator calls FileExists first, calls Save when no file is found, and then calls Load.
 */
using System.Data;
using System.IO;

using FaxReply.Configuration.App_Code;

using FaxReply.Trace;

using CommonLib;

namespace FaxReply.Configuration {
    using AP = AppDefine;


    /// <summary>
    /// アプリケーション設定保持クラス
    /// </summary>
    public sealed class AppConfig :IOXmlBase {

        /// <summary>
        /// カーソル非表示モード設定
        /// </summary>
        public AP.ShowCursor ShowCursor { get; private set; }

        /// <summary>
        /// 受信文詳細設定
        /// </summary>
        public AP.ShowDetail ShowDetail { get; private set; }

        /// <summary>
        /// ウィンドウ表示状態
        /// </summary>
        public AP.ScreenState ScreenState { get; private set; }

        /// <summary>
        /// ローカライズ設定
        /// </summary>
        public AP.Language Language { get; private set; }

        /// <summary>
        /// デフォルト印刷設定
        /// </summary>
        public AP.DefaultPrint DefaultPrint { get; private set; }

        /// <summary>
        /// IP設定
        /// </summary>
        public AP.IP IP { get; private set; }

        /// <summary>
        /// コマンド表示行数
        /// </summary>
        public AP.CmdsLineCount CmdsLineCount { get; private set; }

        /// <summary>
        /// 定型文１
        /// </summary>
        public FormalText.Formal1 Formal1 { get; private set; }

        /// <summary>
        /// 定型文２
        /// </summary>
        public FormalText.Formal2 Formal2 { get; private set; }

        /// <summary>
        /// 定型文３
        /// </summary>
        public FormalText.Formal3 Formal3 { get; private set; }

        /// <summary>
        /// 定型文４
        /// </summary>
        public FormalText.Formal4 Formal4 { get; private set; }

        /// <summary>
        /// 定型文５
        /// </summary>
        public FormalText.Formal5 Formal5 { get; private set; }

        /// <summary>
        /// 定型文６
        /// </summary>
        public FormalText.Formal6 Formal6 { get; private set; }

        /// <summary>
        /// 定型文７
        /// </summary>
        public FormalText.Formal7 Formal7 { get; private set; }

        /// <summary>
        /// 定型文８
        /// </summary>
        public FormalText.Formal8 Formal8 { get; private set; }

        /// <summary>
        /// 定型文９
        /// </summary>
        public FormalText.Formal9 Formal9 { get; private set; }

        /// <summary>
        /// 定型文１０
        /// </summary>
        public FormalText.Formal10 Formal10 { get; private set; }


        /// <summary>
        /// Shared by Load and Save so that, on this instance, a save and a load never run at the
        /// same time.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// These defaults apply until Load succeeds. On first run, Configurator.Load calls Save
        /// before any file exists, so these are the values written to the new user file.
        /// </summary>
        public AppConfig() : base() {

            // Routes the Trace event inherited from IOXmlBase to the application trace log.
            this.Trace += ApplicationTrace.Write;

            ShowCursor = new AP.ShowCursor() { Data = true };
            ShowDetail = new AP.ShowDetail() { Data = 0 };
            ScreenState = new AP.ScreenState() { Data = 0 };
            Language = new AP.Language() { Data = "ja-JP" };
            DefaultPrint = new AP.DefaultPrint() { Data = true };
            IP = new AP.IP() { Data = "255.255.255.255" };
            CmdsLineCount = new AP.CmdsLineCount() { Data = 4 };

            // The stock texts start empty. Configurator.Load fills them from wording only on the
            // run that creates the settings file.
            Formal1 = new FormalText.Formal1() { Data = "" };
            Formal2 = new FormalText.Formal2() { Data = "" };
            Formal3 = new FormalText.Formal3() { Data = "" };
            Formal4 = new FormalText.Formal4() { Data = "" };
            Formal5 = new FormalText.Formal5() { Data = "" };
            Formal6 = new FormalText.Formal6() { Data = "" };
            Formal7 = new FormalText.Formal7() { Data = "" };
            Formal8 = new FormalText.Formal8() { Data = "" };
            Formal9 = new FormalText.Formal9() { Data = "" };
            Formal10 = new FormalText.Formal10() { Data = "" };

        }


        /// <summary>
        /// Returns false if neither file exists, if ReadXml fails, or if the file holds no rows. It
        /// returns true only when at least one row was read.
        /// </summary>
        public bool Load() {

            lock(_lockObject) {
                string fileName;
                // FileExists tries the user path first, then the default path, and sets fileName
                // to whichever exists.
                if(!FileExists(out fileName)) return false;

                bool rs = false;

                using(var ds = new DataSet(ConfigConstant.APP_CONFIG_DATASETNAME)) {
                    using(var dt = new DataTable(ConfigConstant.APP_CONFIG_TABLENAME)) {
                        // Builds the columns from this instance's fields as XML elements, matching
                        // the layout Save writes, so the file can be read back into the same
                        // schema.
                        ConfigUtility.CreateSchemaByDataField(dt, this, this.GetType(), MappingType.Element);
                        dt.Clear();
                        // Leaves the DataSet with exactly one table, so ds.Tables[0] below is
                        // always dt.
                        ds.Tables.Clear();
                        ds.Tables.Add(dt);
                        if(this.ReadXml(ds, fileName)) {
                            // A file that parses but has no data row counts as a failure, and the
                            // current values are left to the caller.
                            if(ds.Tables[0].Rows.Count > 0) {
                                ConfigUtility.LoadDataField(ds.Tables[0], this.GetType());
                                rs = true;
                            }

                        }
                    }
                }
                return rs;
            }

        }


        public bool Save() {

            lock(_lockObject) {
                //デフォルトUIConfigディレクトリが削除/移動されていた場合は新規作成
                if(!Directory.Exists(ConfigConstant.APP_CONFIG_PATH)) {
                    var dirInfo = Directory.CreateDirectory(ConfigConstant.APP_CONFIG_PATH);
                    if(!dirInfo.Exists) return false;
                }

                bool rs = false;

                using(var ds = new DataSet(ConfigConstant.APP_CONFIG_DATASETNAME)) {
                    ds.Tables.Clear();
                    using(var dt = new DataTable(ConfigConstant.APP_CONFIG_TABLENAME)) {
                        ConfigUtility.CreateSchemaByDataField(dt, this, this.GetType(), MappingType.Element);
                        ds.Tables.Add(dt);
                        // Writes only to the user path. The default file is only ever read, and
                        // once a save succeeds, the user file takes priority over it.
                        rs = this.WriteXml(ds, ConfigConstant.APP_CONFIG_PATH + ConfigConstant.APP_CONFIG_NAME);
                    }
                }
                return rs;
            }
        }


        /// <summary>
        /// On success, fileName holds the path that exists, with the user file preferred over the
        /// default file. On failure, fileName is null, so callers must check the return value
        /// before using it.
        /// </summary>
        public bool FileExists(out string fileName) {

            fileName = (ConfigConstant.APP_CONFIG_PATH + ConfigConstant.APP_CONFIG_NAME);

            if(File.Exists(fileName)) return true;

            fileName = (ConfigConstant.DEFAULT_APP_CONFIG_PATH + ConfigConstant.DEFAULT_APP_CONFIG_NAME);

            if(File.Exists(fileName)) return true;

            //どちらもないならnullを渡す
            fileName = null;

            return false;
        }
    }

}
