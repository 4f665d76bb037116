namespace FaxReply.UI.App_Code
{
    /// <summary>
    /// Menu画面のイベント対応
    /// </summary>
    public delegate void MenuSelectEventHandler(object sender, MenuSelectEventArgs e);

    /// <summary>
    /// [全ての作業確認] ダイアログのイベント対応
    /// </summary>
    public delegate void PageSelectedEventHandler(object sender, PageSelectedEventArgs e);

    /// <summary>
    /// [全ての作業確認] ダイアログ( [タグ付け結果確認]ページ)のイベント対応
    /// </summary>
    public delegate void AllPageSelectedEventHandler(object sender, AllPageSelectedEventArgs e);

    /// <summary>
    /// [文書画像生成] ダイアログのイベント対応
    /// </summary>
    public delegate void FinishSynthesizeImageEventHandler(object sender, FinishSynthesizeImageEventArgs e);

    /// <summary>
    /// アプリケーション警告表示ダイアログのイベント対応
    /// </summary>
    public delegate void AppCriticalErrorEventHandler(object sender, AppCriticalErrorEventArgs e);

    /// <summary>
    /// [TextBox] が 編集されているかの Editedマークダイアログのイベント対応
    /// </summary>
    public delegate void UpdateEditedMarkEventHandler(object sender, UpdateEditedMarkEventArgs e);

    /// <summary>
    /// コントロールの重大エラー時のイベント対応
    /// </summary>
    public delegate void ControlCriticalErrorEventArgsEventHandler(object sender, ControlCriticalErrorEventArgs e);
}
