/*
 * Routed event data for a serious error in a control, carrying the CriticalError.ID value given at
 * construction; nothing can change it afterwards.
 */
using System.Windows;
using FaxReply.App_Code;

namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// コントロールで重大なエラーが発生した際のイベントデータ
    /// </summary>
    public class ControlCriticalErrorEventArgs : RoutedEventArgs
    {
        #region フィールド

        /// <summary>CriticalErrorクラスを通して発生した場合、
        /// そのエラーの種類を表す列挙値が格納されます。
        /// CriticalErrorクラスを通してない場合は、nullが格納されます。</summary>
        private CriticalError.ID errorID;

        #endregion

        #region プロパティ

        /// <summary>
        /// CriticalErrorクラスを通して発生した場合、
        /// そのエラーの種類を表す列挙値が格納されます。
        /// CriticalErrorクラスを通してない場合は、nullが格納されます。
        /// </summary>
        /// <value>
        /// CriticalErrorクラスを通して発生した場合、
        /// そのエラーの種類を表す列挙値が格納されます。
        /// CriticalErrorクラスを通してない場合は、nullが格納されます。
        /// </value>
        public object ErrorID
        {
            // Returned typed as object, so handlers must cast it back to CriticalError.ID before
            // comparing it with that type's values.
            get { return errorID; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// publicコンストラクタ
        /// </summary>
        /// <param name="id">ルーテッドイベント</param>
        /// <param name="errID">エラーの種類を表す列挙値</param>
        public ControlCriticalErrorEventArgs(RoutedEvent id, CriticalError.ID errID)
            : base(id)
        {
            // This is the only place the field is assigned.
            this.errorID = errID;
        }
        #endregion
    }
}
