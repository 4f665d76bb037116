/*
 * A modal WPF window that works in two modes: a step-by-step progress bar with OK and Cancel
 * buttons, or an indeterminate startup wait with the buttons collapsed. ShowProgressDialog and
 * ShowStartUpWaiting both block in ShowDialog, so UpdateProgressBar, ShowFinishReport and
 * CloseStartUpWaiting have to be called while the window is open. FormClosing refuses to close the
 * window until canClose is set, either by those finishing methods or by a cancel. Callers read
 * IsCanceled to learn that the user asked to stop.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FaxReply.UI.Controls
{
    /// <summary>
    /// ProgressDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Becomes true on a Cancel click or on a refused close attempt, and nothing here resets
        /// it.
        /// </summary>
        public bool IsCanceled
        {
            get{return this.isCanceled;}
        }
        private bool isCanceled = false;

        /// <summary>
        /// FormClosing cancels every close request while this is false.
        /// </summary>
        public bool CanClose
        {
            get { return this.canClose; }
            set { this.canClose = value; }
        }
        private bool canClose = false;

        //プログレスバーの上限値
        private int pagemax;

        /// <summary>
        /// 進捗状況ダイアログ
        /// </summary>
        /// <param name="page">シートの最大値</param>
        public ProgressDialog(int page)
        {
            InitializeComponent();
            this.ResizeMode = ResizeMode.NoResize;
            this.Background = SystemColors.ControlBrush;
            okButton.Background = SystemColors.ControlLightBrush;
            cancelButton.Background = SystemColors.ControlLightBrush;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Each UpdateProgressBar call adds 100/page percent, so page calls fill the bar.
            this.pagemax = page;
        }

        /// <summary>
        /// OKボタンを押した時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// キャンセルボタンを押した時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only records the request and allows closing; the window stays open until OK or Close
            // is used.
            this.cancelButton.IsEnabled = false;
            this.isCanceled = true;
            this.canClose = true;
        }

        /// <summary>
        /// ダイアログが閉じられた時の処理（スタートアップウインドウの閉じるボタン専用）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A refused close is treated as a cancel and sets canClose, so a second close attempt
            // goes through.
            if (!this.canClose)//CloseStartUpWaiting()関数を呼んでいないなら
            {
                e.Cancel = true;
                cancelButton.IsEnabled = false;
                isCanceled = true;
                canClose = true;
            }
            // In startup mode the bar is indeterminate, so a refused close ends the whole process
            // with exit code 0.
            if (this.progressBar.IsIndeterminate && e.Cancel)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// プログレスバーを進行させる
        /// </summary>
        public void UpdateProgressBar()
        {
            // With pagemax 4, each call adds 25, and the bar reaches 100 after four calls.
            progressBar.Value = progressBar.Value + 100d / pagemax;
        }

        /// <summary>
        /// 処理開始ボタンを押した後のプログレスバーを表示
        /// </summary>
        /// <param name="title">ウィンドウタイトル</param>
        public void ShowProgressDialog(string title)
        {
            Title = title;

            okButton.Visibility = Visibility.Visible;
            cancelButton.Visibility = Visibility.Visible;

            this.ShowDialog();
        }

        /// <summary>
        /// 起動時の待ち時間
        /// </summary>
        /// <param name="title">ウィンドウタイトル</param>
        public void ShowStartUpWaiting(string title)
        {
            Title = title;

            okButton.Visibility = Visibility.Collapsed;
            cancelButton.Visibility = Visibility.Collapsed;

            // Moves and resizes the bar to suit the collapsed buttons.
            progressBar.Margin = new Thickness(12, 28, 12, 0);
            progressBar.Height = 25;
            progressBar.IsIndeterminate = true;
            this.ShowDialog();
        }

        /// <summary>
        /// スタートアップの処理終了時
        /// </summary>
        public void CloseStartUpWaiting()
        {
            // This has to be set before Close; otherwise FormClosing would cancel the close and,
            // with the bar indeterminate, exit the process.
            canClose = true;
            
            okButton.Visibility = Visibility.Visible;
            cancelButton.Visibility = Visibility.Visible;

            this.Close();
        }

        /// <summary>
        /// FAX送信結果表示ダイアログを表示
        /// </summary>
        /// <param name="title">ウィンドウタイトル</param>
        public void ShowFinishReport(string title)
        {
            // Does not close the window; it lets the OK click close it and turns Cancel off.
            canClose = true;

            Title = title;
            progressBar.Value = 100;
            okButton.IsEnabled = true;
            cancelButton.IsEnabled = false;
        }

        /// <summary>
        /// ウィンドウが閉じられた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
        }
    }
}
