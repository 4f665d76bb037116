/*
 * Loads display messages from an XML file in the resources folder into a one-table DataSet and
 * returns message text by ID. The constructor hooks up tracing and builds an empty set, so
 * GetWording and WordingCount already work before Load. Load and Save then rebuild or write that
 * set under a shared lock. Load replaces the set only after the file is found, and Save writes
 * only when no file exists yet and the table holds rows. GetWording turns escaped line-break
 * markers stored in the text into real line breaks.
 */
using System.Data;
using FaxReply.App_Code;
using FaxReply.Configuration.App_Code;

namespace FaxReply.Configuration
{
    /// <summary>
    /// ワーディング情報の入出力を行うクラス
    /// </summary>
    public sealed class WordingConfig : CommonLib.IOXmlBase
    {
        private readonly string wordingFileName;

        /// <summary>
        /// Serializes Load and Save, so only one rebuild or write runs at a time.
        /// </summary>
        private readonly object lockObject = new object();

        private System.Data.DataSet wordingSet = null;

        /// <summary>
        /// id and body supply the column names that GetWording filters on and reads from.
        /// </summary>
        private readonly MessageDefine.ID id = new MessageDefine.ID();

        private readonly MessageDefine.Body body = new MessageDefine.Body();

        /// <summary>
        /// 読み込まれたワーディングの件数を取得します。
        /// </summary>
        public int WordingCount
        {
            get
            {
                //テーブルが存在しなければ....
                if (this.wordingSet == null || this.wordingSet.Tables.Count == 0 || this.wordingSet.Tables[0].Rows.Count == 0)
                {
                    // Covers a missing set, a missing table and an empty table alike.
                    return 0;
                }

                return this.wordingSet.Tables[0].Rows.Count;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName">ワーディング ファイル名</param>
        public WordingConfig(string fileName)
        {
            //デリゲートの登録
            Trace += new System.Action<object>(FaxReply.Trace.ApplicationTrace.Write);

            //作成するデータテーブルのスキーマの構築
            this.InitWordingSet();

            // The name is only stored here; each Load and Save joins it to the resources folder.
            this.wordingFileName = fileName;
        }
        
        /// <summary>
        /// ワーディング ファイルを読み込みます。
        /// </summary>
        /// <returns>読み込みに成功した場合 true</returns>
        public bool Load()
        {
            // When the file is missing the method returns before InitWordingSet runs, so rows
            // loaded earlier stay available.
            lock (this.lockObject)
            {
                var path = string.Format(ConfigConstant.RESOURCES_PATH, Configurator.App.Language.Data) + this.wordingFileName;

                //必要なファイルがフォルダ内に見つからなければ....
                if (false == System.IO.File.Exists(path))
                {
                    //処理を抜ける。
                    return false;
                }

                //作成するデータテーブルのスキーマの構築
                this.InitWordingSet();

                //ファイルの復元処理を行う。
                var rst = this.ReadXml(this.wordingSet, path);

                //処理結果を返す。
                return rst;
            }
        }
        
        /// <summary>
        /// ワーディング ファイルを保存します。
        /// </summary>
        /// <returns>保存に成功した場合 true</returns>
        public bool Save()
        {
            lock (this.lockObject)
            {
                //必要のないファイルがフォルダ内に見つければ....
                if (System.IO.File.Exists(
                    string.Format(ConfigConstant.RESOURCES_PATH, Configurator.App.Language.Data) + this.wordingFileName))
                {
                    //処理を抜ける。
                    return false;
                }

                //フォルダが生成されていなければ....
                if (false == System.IO.Directory.Exists(
                    string.Format(ConfigConstant.RESOURCES_PATH, Configurator.App.Language.Data)))
                {
                    //フォルダを生成する。
                    var dri = System.IO.Directory.CreateDirectory(
                        string.Format(ConfigConstant.RESOURCES_PATH, Configurator.App.Language.Data));
                    // CreateDirectory returns the folder's DirectoryInfo, and a false Exists stops
                    // the save.
                    if (!dri.Exists)
                    {
                        //処理を抜ける。
                        return false;
                    }
                }

                //保存したかを管理するフラグ変数
                var isSaved = false;
                
                //テーブルが存在すれば....
                if (this.wordingSet != null && this.wordingSet.Tables.Count > 0 && this.wordingSet.Tables[0].Rows.Count > 0)
                {
                    //ファイルの保存を行う。
                    isSaved = this.WriteXml(
                        this.wordingSet,
                        string.Format(ConfigConstant.RESOURCES_PATH, Configurator.App.Language.Data) + this.wordingFileName); 
                }
                
                //処理結果を返す。
                return isSaved;
            }
        }

        /// <summary>
        /// 指定した ID のワーディングを取得します。
        /// </summary>
        /// <param name="id">ワーディング ID</param>
        /// <returns>ワーディング文字列</returns>
        public string GetWording(string id)
        {
            if (this.wordingSet == null)
            {
                // An unknown ID also ends up as an empty string, because nothing gets appended to
                // the builder.
                return "";
            }

            //出力するウィンドウに表示するメッセージを作成する。
            var builder = new System.Text.StringBuilder();
            // Only the argument is trimmed, so a stored ID with surrounding spaces never matches;
            // id must not be null, or Trim throws when the query runs.
            var bodies = from word in this.wordingSet.Tables[0].AsEnumerable()
                      where word[this.id.Name].ToString().Equals(id.Trim())
                      orderby word[this.id.Name]
                      select word[this.body.Name].ToString();

            foreach (var message in bodies)
            {
                // The separators are the literal text backslash-r and backslash-n, not control
                // characters, and the combined pair is listed first so it counts as one break; for
                // example, stored text A\nB becomes A, a line break, then B.
                var spString = message.Split(new string[] { "\\r\\n", "\\r", "\\n" }, System.StringSplitOptions.None);

                for (var i = 0; i < spString.Length; i++)
                {
                    // Breaks go only between pieces, so no trailing line break is added.
                    if (i > 0)
                    {
                        builder.AppendLine();
                    }

                    builder.Append(spString[i]);
                }

                // Only the first matching row is used, so a duplicated ID yields the first row's
                // text.
                break;
            }

            return builder.ToString();
        }

        /// <summary>
        /// ワーディング データセットを初期化します。
        /// </summary>
        private void InitWordingSet()
        {
            // The columns come from ConfigUtility.CreateSchemaByTypeField with
            // MappingType.Attribute, so they are read and written as attributes of each row
            // element.
            var dat = new System.Data.DataTable(ConfigConstant.MESSAGE_CONFIG_TABLENAME);

            //スキーマの構築
            ConfigUtility.CreateSchemaByTypeField(dat, this, this.GetType(), System.Data.MappingType.Attribute);
            dat.Clear();

            if (this.wordingSet != null)
            {
                // The previous set is disposed before it is replaced, so a call from Load drops
                // every row read before.
                this.wordingSet.Dispose();
                this.wordingSet = null;
            }

            //スキーマの構築
            this.wordingSet = new System.Data.DataSet(ConfigConstant.MESSAGE_CONFIG_DATASETNAME);
            this.wordingSet.Tables.Clear();
            // The new table is the only one in the set, which is why the rest of the class can use
            // Tables[0].
            this.wordingSet.Tables.Add(dat);
        }
    }
}
