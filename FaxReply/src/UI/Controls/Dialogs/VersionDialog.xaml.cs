/*
 * Shows the application title from the loaded wording and the executing assembly's version, and
 * closes on OK.
 */
using System.Reflection;
using System.Windows;
using FaxReply.App_Code;
using FaxReply.Configuration;

namespace FaxReply.UI.Controls.Dialogs
{
    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public partial class VersionDialog : Window
    {
        /// <summary>
        /// アプリケーション タイトルとバージョンを表示します。
        /// </summary>
        public VersionDialog()
        {
            InitializeComponent();

            // Relies on the wording having been loaded by Configurator.Load.
            Txt_Title.Text = Configurator.Wording.GetWording(WordingID.TL_APP_TITLE);
            Txt_Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// OKボタンを押した時の処理
        /// </summary>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
