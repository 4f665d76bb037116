/*
 * Carries a critical error ID with a routed event; the ID is fixed in the constructor and read
 * back, boxed as object, through ErrorID.
 */
using System.Windows;

namespace FaxReply.UI.App_Code
{
    public class AppCriticalErrorEventArgs : RoutedEventArgs
    {
        // Variables
        private FaxReply.App_Code.CriticalError.ID errorID;

        // Properties
        public object ErrorID
        {
            get { return errorID; }
        }

        public AppCriticalErrorEventArgs(RoutedEvent id, FaxReply.App_Code.CriticalError.ID errID)
                : base(id)
        {
            this.errorID = errID;
        }
    }
}
