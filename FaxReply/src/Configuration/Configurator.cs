/*
 * Gives the whole program one static instance each of the application settings, the UI wording and
 * the database settings, created when the type is first used. Load must run before any settings or
 * wording are used. It makes sure a settings file exists by saving defaults, loads it, loads the
 * wording file, and on the first run fills the stock texts from wording. The database settings are
 * not loaded here.
 */
using FaxReply.App_Code;
using FaxReply.Configuration.App_Code;

namespace FaxReply.Configuration {

    /// <summary>
    /// Wording情報や設定情報を固定で取得できるようにするクラス
    /// </summary>
    public sealed class Configurator {
        /// <summary>
        /// Success is 0. The other two values tell which of the two files could not be prepared or
        /// read.
        /// </summary>
        public enum LoadError {
            Success = 0,
            FailedToReadAppSetting,
            FailedToReadWordingFile
        }

        /// <summary>
        /// アプリケーション設定
        /// </summary>
        private static AppConfig app = new AppConfig();

        /// <summary>
        /// ワーディング設定
        /// </summary>
        private static WordingConfig wording = new WordingConfig(ConfigConstant.WORDING_FILE_NAME_UI);

        /// <summary>
        /// DB設定
        /// </summary>
        private static DbConfig db = new DbConfig();

        public static AppConfig App {
            get {
                return Configurator.app;
            }
        }

        public static WordingConfig Wording {
            get {
                return Configurator.wording;
            }
        }

        public static DbConfig DB {
            get {
                return Configurator.db;
            }
        }

        public static Configurator.LoadError Load() {
            string fileName = "";

            bool isExistAppConf = App.FileExists(out fileName);
            bool appConfSave = false;
            //UIConfigが存在しない場合は取り敢えず初期値で設定保存
            if(!isExistAppConf) {
                // A missing settings file is handled by writing the defaults, so the App.Load
                // below always has a file to read. If that write fails, the result is reported as
                // a settings read failure.
                appConfSave = App.Save();
                if(!appConfSave) return LoadError.FailedToReadAppSetting;
            }
            //UIConfigが存在する場合には設定値をロード
            if(!App.Load()) return LoadError.FailedToReadAppSetting;
            //ワーディングファイルから文字列をロード
            if(!Wording.Load()) return LoadError.FailedToReadWordingFile;
            //初回設定保存のみ定型文にワーディング設定
            if(!isExistAppConf && appConfSave) {
                App.Formal1.Data = Wording.GetWording(WordingID.MSG_FT_CONFIRMED);
                App.Formal2.Data = Wording.GetWording(WordingID.MSG_FT_RECEIVED);
                string w = Wording.GetWording(WordingID.MSG_FT_BASE);
                // Fills the {0} slot in the base wording with the item number. For Formal3,
                // string.Format(w, 3) puts "3" where {0} was, and Formal4 through Formal10 follow
                // with 4 through 10.
                App.Formal3.Data = string.Format(w, 3);
                App.Formal4.Data = string.Format(w, 4);
                App.Formal5.Data = string.Format(w, 5);
                App.Formal6.Data = string.Format(w, 6);
                App.Formal7.Data = string.Format(w, 7);
                App.Formal8.Data = string.Format(w, 8);
                App.Formal9.Data = string.Format(w, 9);
                App.Formal10.Data = string.Format(w, 10);
            }

            return LoadError.Success;
        }
    }
}
