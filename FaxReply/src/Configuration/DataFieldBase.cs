/*
 * Holds one named setting value of type T. Reads and writes of Data go through a
 * ReaderWriterLockSlim, so several threads can read at once while a write is exclusive. Both
 * private fields carry a FieldInformation attribute, keyed by ConfigConstant names, and the
 * constructor passes that name key to ConfigUtility.SetNameField to fill _name. AppConfig and
 * AppDefine derive their individual setting types from this class.
 */
using System.Threading;
using FaxReply.App_Code;
using FaxReply.Configuration.App_Code;

namespace FaxReply.Configuration {
    public abstract class DataFieldBase<T> {

        /// <summary>
        /// フィールド名
        /// </summary>
        [FieldInformation(ConfigConstant.FI_DATA_FIELD_BASE_NAME)]
        private string _name;

        /// <summary>
        /// 設定項目名
        /// </summary>
        public string Name {
            get {
                return this._name;
            }
        }

        /// <summary>
        /// 値取得Lock用
        /// </summary>
        private readonly ReaderWriterLockSlim _dataRwLockSlim = new ReaderWriterLockSlim();

        /// <summary>
        /// 値の格納変数
        /// </summary>
        [ FieldInformation(ConfigConstant.FI_DATA_FIELD_BASE_DATA)]
        private T _data = default(T);

        /// <summary>
        /// 値の取得プロパティ
        /// </summary>
        public virtual T Data {
            get {
                _dataRwLockSlim.EnterReadLock();
                try {
                    // The lock guards only the stored value itself. When T is a reference type
                    // such as DataTable, changes made to the object after it is read are not
                    // protected by this lock.
                    return _data;
                }
                finally {
                    _dataRwLockSlim.ExitReadLock();
                }
            }
            set {
                _dataRwLockSlim.EnterWriteLock();
                try {
                    _data = value;
                }
                finally {
                    _dataRwLockSlim.ExitWriteLock();
                }
            }
        }


        public DataFieldBase() {
            // Passes the generic base type, where the private _name field is declared, rather than
            // the derived setting type.
            ConfigUtility.SetNameField(this, typeof(DataFieldBase<T>), ConfigConstant.FI_DATA_FIELD_BASE_NAME);
        }
    }
}
