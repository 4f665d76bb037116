/*
 * Shows modal message boxes for information, warnings, errors, critical errors and OK/Cancel
 * confirmation, each with its own icon, and returns the button the user chose. Every method first
 * looks up the application's main window and, when one exists, makes it the owner of the box;
 * otherwise the box is shown without an owner. Only ShowCriticalErrorDialog builds its own text,
 * from the error ID.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;  

namespace FaxReply.UI.Controls.Dialogs
{
    internal class AppDialog
    {
        public MessageBoxResult ShowInfoDialog(string message, string caption)
        {
            Window owner = Application.Current.MainWindow;
            if (owner != null)
            {
                return MessageBox.Show(owner, message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                return MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// Unlike the other methods, the caller picks the buttons, so the result can be any button
        /// in that set.
        /// </summary>
        public MessageBoxResult ShowWarningDialog(string message, string caption, MessageBoxButton button)
        {
            Window owner = Application.Current.MainWindow;
            if (owner != null)
            {
                return MessageBox.Show(owner, message, caption, button, MessageBoxImage.Exclamation);
            }
            else
            {
                return MessageBox.Show(message, caption, button, MessageBoxImage.Exclamation);
            }
        }
        public MessageBoxResult ShowErrorDialog(string message, string caption)
        {
            Window owner = Application.Current.MainWindow;
            if (owner != null)
            {
                return MessageBox.Show(owner, message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                return MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Caption and message start as empty strings and are filled through ref parameters by the
        /// CriticalError object built for this ID, before the box is shown.
        /// </summary>
        public MessageBoxResult ShowCriticalErrorDialog(FaxReply.App_Code.CriticalError.ID id)
        {
            string message = "";
            string caption = "";
            FaxReply.App_Code.CriticalError errorDialog = new FaxReply.App_Code.CriticalError(id);
            errorDialog.GetErrorWording(ref caption, ref message);

            Window owner = Application.Current.MainWindow;
            if (owner != null)
            {
                return MessageBox.Show(owner, message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                return MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }    
        /// <summary>
        /// The box offers only OK and Cancel, so callers compare the result against those two
        /// values.
        /// </summary>
        public MessageBoxResult ShowConfirmDialog(string message, string caption)
        {
            Window owner = Application.Current.MainWindow;
            if (owner != null)
            {
                return MessageBox.Show(owner, message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            }
            else
            {
                return MessageBox.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            }
        }
    }
}
