/*
 * TextBox that keeps its text within the character set chosen by InputKind and within MaxLength,
 * whether the text is typed, composed by IME, pasted, undone, redone, assigned or bound. Every
 * path goes through TryParseText, which strips disallowed characters and truncates. SetText then
 * writes the result back, keeps the caret's distance from the end and updates a bound string
 * property. Flags stop OnPropertyChanged from refiltering the class's own writes. OnTextInputStart
 * and OnTextInput run as a pair: the first snapshots text and selection and lifts MaxLength, and
 * the second restores MaxLength and checks committed IME text.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace WPFControlLib
{
    /// <summary>
    /// TextBox
    /// </summary>
    public class TextBoxEx : TextBox
    {
        /// <summary>入力開始前のテキスト</summary>
        private string _formerText;

        /// <summary>入力開始前の選択開始位置</summary>
        private int _formerSelectionStart;

        /// <summary>入力開始前の選択長</summary>
        private int _formerSelectionLength;

        /// <summary>テキスト設定処理中</summary>
        private bool _isTextProcessing;

        /// <summary>入力処理中</summary>
        private bool _isInputProcessing;

        /// <summary>Undo/Redo処理中</summary>
        private bool _isUndoRedoProcessing;

        /// <summary>MaxLength の退避値</summary>
        private int _maxLengthBak;

        /// <summary>
        /// 初期化
        /// </summary>
        public TextBoxEx()
        {
            // Runs before typed or IME text is inserted, so input that would need filtering can be
            // rejected before it reaches Text.
            TextCompositionManager.AddTextInputStartHandler(this, OnTextInputStart);
            // The Paste, Undo and Redo commands are routed to handlers that filter the resulting
            // text.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, OnExecutedPaste));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, OnExecutedUndo));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, OnExecutedRedo));
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        public virtual void Paste()
        {
            // Declared without override, this hides TextBox.Paste. A call through a TextBox-typed
            // reference runs the unfiltered base method, while the Paste command binding reaches
            // this one.
            string text = Clipboard.GetText();
            string parsedText;

            // The clipboard text is swapped for its filtered form only while base.Paste runs, then
            // restored. Example with NumOnly: a clipboard holding "12-34" inserts "1234", and
            // afterwards the clipboard holds "12-34" again.
            if (TryParseText(text, out parsedText))
            {
                Clipboard.SetText(parsedText);
            }

            base.Paste();

            Clipboard.SetText(text);
        }

        #region TextBox拡張
        /// <summary>
        /// IntputKind型で指定してある値が新規値と変更されたら _isBaseTextProcessing
        /// が明示的に設定した値と不一致の場合(すなわち外部から新規値が指定された場合)、
        /// 新規値を解析する
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Equals(TextProperty))
            {
                // While IME input is in progress, intermediate text passes through unfiltered;
                // OnTextInput checks it once it is committed.
                if (_isInputProcessing)
                {
                    base.OnPropertyChanged(e);
                    return;
                }

                string newText;
                // A change from outside that needs filtering is replaced through SetText, and base
                // is not called for the original value. SetText's own assignment comes back here
                // with _isTextProcessing set and takes the normal path. Example with NumOnly: a
                // binding supplies "a1b2" and the box shows "12"; a null value becomes "".
                if (!_isTextProcessing && !_isUndoRedoProcessing && TryParseText(e.NewValue as string, out newText))
                {
                    SetText(newText);
                    return;
                }
            }

            if (e.Property.Equals(MaxLengthProperty) && !_isInputProcessing)
            {
                // _maxLengthBak is the limit every filter uses. It is not updated while input is
                // in progress, so the temporary 0 set in OnTextInputStart cannot overwrite it. The
                // current text is trimmed at once: MaxLength 3 turns "12345" into "123".
                _maxLengthBak = (int)e.NewValue;

                string newText;
                if (TryParseText(Text, out newText))
                {
                    SetText(newText);
                }
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// フォーカスを得た時の処理
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (IsFocusedSelectAll)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// フォーカス外れた時の処理
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Clears the input-in-progress state when focus leaves, so Text and MaxLength changes
            // are filtered again even if no OnTextInput followed.
            if (_isInputProcessing)
            {
                _isInputProcessing = false;
            }
        }

        /// <summary>
        /// キープレス時の処理
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    // Space is swallowed for digit-only and IP-address input, while Ascii and
                    // NoLimit still accept it.
                    switch (InputKind)
                    {
                        case InputKind.NumOnly:
                        case InputKind.IpAddress:
                            e.Handled = true;
                            break;
                    }
                    break;
            }
            base.OnPreviewKeyDown(e);
        }


        #endregion TextBox拡張

        /// <summary>
        /// 問題点の場合に決められた形式に整形する 
        /// </summary>
        protected virtual void OnExecutedPaste(object sender, ExecutedRoutedEventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// 問題点の場合に決められた形式に整形する
        /// </summary>
        protected virtual void OnExecutedUndo(object sender, ExecutedRoutedEventArgs e)
        {
            string parsedText;
            bool isChanged = false;

            // Undoes step by step while each restored text would still need filtering under the
            // current InputKind and MaxLength, and returns at the first state that needs none. If
            // the stack runs out first, the oldest state reached is filtered with SetText. The
            // flag keeps OnPropertyChanged from filtering the intermediate states.
            _isUndoRedoProcessing = true;
            try
            {
                while (CanUndo)
                {
                    isChanged |= Undo();

                    if (!TryParseText(Text, out parsedText))
                    {
                        return;
                    }
                }
            }
            finally
            {
                _isUndoRedoProcessing = false;
            }

            if (isChanged &&
                TryParseText(Text, out parsedText))
            {
                SetText(parsedText);
            }
        }

        /// <summary>
        /// 問題点の場合に決められた形式に整形する
        /// </summary>
        protected virtual void OnExecutedRedo(object sender, ExecutedRoutedEventArgs e)
        {
            string parsedText;
            bool isChanged = false;

            _isUndoRedoProcessing = true;
            try
            {
                if (CanRedo)
                {
                    // Only one step is redone. If the redone text would need filtering, it is
                    // undone again, so the text stays where it was before the redo. The check
                    // after the finally block then filters whatever text remains.
                    isChanged |= Redo();

                    if (TryParseText(Text, out parsedText) && CanUndo)
                    {
                        // Undo/Redoを行うと、内容が不正だと、Undo/Redo 時点の出力結果が同じ
                        // になることがあり、これを防ぐためにUndo/Redoを行ったうえで、さらに
                        // Undoしておく
                        Undo();
                    }
                }
            }
            finally
            {
                _isUndoRedoProcessing = false;
            }

            if (isChanged &&
                TryParseText(Text, out parsedText))
            {
                SetText(parsedText);
            }
        }

        #region 内部メソッド

        /// <summary>
        /// テキスト入力時の処理
        /// </summary>
        protected virtual void OnTextInputStart(object sender, TextCompositionEventArgs e)
        {
            string parsedText;

            // Input is rejected outright when filtering would change the pending composition or
            // the final text. Examples are a letter typed into a NumOnly box or a single input
            // longer than MaxLength.
            e.Handled = TryParseText(e.TextComposition.CompositionText, out parsedText) ||
                        TryParseText(e.TextComposition.Text, out parsedText);

            if (!e.Handled)
            {
                // For accepted input, the text without the current selection and the selection
                // itself are saved. MaxLength is then set to 0, meaning no limit, until
                // OnTextInput restores it. The flag is set first so that OnPropertyChanged leaves
                // _maxLengthBak alone.
                _isInputProcessing = true;
                _formerText = Text.Remove(SelectionStart, SelectionLength);
                _formerSelectionStart = SelectionStart;
                _formerSelectionLength = SelectionLength;
                MaxLength = 0;
            }
        }

        /// <summary>
        /// 決定された文字情報の取得
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            // MaxLength プロパティが不適切な方向に値更新している可能性が
            // あるので、調整する
            if (!MaxLength.Equals(_maxLengthBak))
            {
                // Runs while _isInputProcessing is still true, so OnPropertyChanged neither
                // overwrites _maxLengthBak nor refilters.
                MaxLength = _maxLengthBak;
            }

            // The checks below apply only to committed IME text; OnTextInputStart has already
            // screened other input.
            _isInputProcessing = false;

            // 確定された文字を不正チェックし、不正な場合はデータを確定させない
            if (InputMethod.Current.ImeState.Equals(InputMethodState.On))
            {
                // 確定文字列を得る
                string composition = e.Text;

                // 改行ができない状態の場合は改行を排除する
                // （AcceptsReturn プロパティに任せるとUndo,Redoが正しく機能しないため）
                if (!AcceptsReturn)
                {
                    composition = composition.Replace("\r", "").Replace("\n", "");
                }

                // 整形する
                string parsedComposition;
                if (!TryParseText(composition, out parsedComposition))
                {
                    parsedComposition = composition;
                }

                // 整形した後のテキストがパース可能か検証する
                string parsedText;
                // Builds the expected text: the saved text with the filtered commit inserted at
                // the old selection start, the commit cut to the room left under _maxLengthBak. A
                // room of 0 or less leaves the commit whole for TryParseText to truncate. If the
                // result differs from the actual Text, the IME edit is undone and replaced.
                // Example with NumOnly and MaxLength 5: saved "123", start 1 and commit "4a5" give
                // "45", room 2, and the target "14523".
                if (TryParseText(
                        _formerText.Insert(_formerSelectionStart,
                                           GetSubstringByLength(parsedComposition, _maxLengthBak - _formerText.Length)),
                        Text, out parsedText))
                {
                    if (CanUndo)
                    {
                        Undo();
                    }

                    e.Handled = true;

                    SetText(parsedText);
                }
            }

            // The snapshot is cleared, so each commit relies on a fresh OnTextInputStart.
            _formerText = null;
            _formerSelectionStart = 0;
            _formerSelectionLength = 0;

            // base.OnTextInput still runs when the commit was replaced, with e.Handled already
            // true in that case.
            base.OnTextInput(e);
        }

        /// <summary>
        /// 指定した文字列 value から、先頭から length の長さに収まるよう、文字列
        /// を取り出す。
        /// </summary>
        private string GetSubstringByLength(string value, int length)
        {
            string result = value;

            // Returns value unchanged when it is null or already fits, or when length is 0 or
            // negative, which is how a MaxLength of 0 means no limit. Example: "12345" with length
            // 3 gives "123".
            if ((value != null) &&
                (value.Length > length) &&
                (length > 0))
            {
                result = result.Substring(0, length);
            }

            return result;
        }

        /// <summary>
        /// 入力文字を規定値と比較して、パースを行います
        /// </summary>
        private bool TryParseText(string text, out string result)
        {
            // Compares against the input itself, so true means filtering changed something.
            return TryParseText(text, text, out result);
        }

        /// <summary>
        /// 指定した文字列 text の内容を、InputKind，MaxLength に合わせて、
        /// result に整形して変換します。その際に、整形した結果が baseText と
        /// 異なる場合は、true と整形結果を返します。
        /// result に格納できるデータ長を超える場合は、true と格納できるデータ長
        /// に収められた整形結果を返します。
        /// </summary>
        private bool TryParseText(string text, string baseText, out string result)
        {
            // Null is treated as empty, so a null text returns true with "" because the result
            // differs from the null base.
            string tmp = text ?? string.Empty;

            // Disallowed characters are removed, not replaced. Ascii keeps characters 0x01 to
            // 0x7F, NumOnly keeps digits and line breaks, and IpAddress also keeps dots.
            switch (InputKind)
            {
                case InputKind.Ascii:
                    tmp = Regex.Replace(tmp, Constant.REGEX_PATTERN_EXCEPT_ASCII, "");
                    break;
                case InputKind.NumOnly:
                    tmp = Regex.Replace(tmp, Constant.REGEX_PATTERN_EXCEPT_NUM, "");
                    break;
                case InputKind.IpAddress:
                    tmp = Regex.Replace(tmp, Constant.REGEX_PATTERN_EXCEPT_IP_ADDRESS, "");
                    break;
                case InputKind.NoLimit:
                default:
                    break;
            }

            tmp = GetSubstringByLength(tmp, _maxLengthBak);

            // Example with NumOnly and no limit: "12a3" returns true with "123", while "123"
            // returns false with a null result.
            if (baseText != tmp)
            {
                result = tmp;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Text プロパティの変更。関連プロパティへの反映。カーソル位置の調整。
        /// </summary>
        private void SetText(string newText)
        {
            if (newText != null)
            {
                // The flag lets the Text assignment below pass through OnPropertyChanged without
                // refiltering, and finally clears it even if the binding write throws.
                _isTextProcessing = true;

                try
                {
                    // The caret keeps its distance from the end of the text, measured from the
                    // selection end. Example: "12a34" with the caret at 3 has 2 characters after
                    // it, so "1234" puts the caret at 2, before "34". A negative result is clamped
                    // to 0.
                    int prevCaretIndexFromLast = Text.Length - SelectionStart - SelectionLength;
                    int newIndex = newText.Length - prevCaretIndexFromLast;

                    Text = newText;
                    SelectionStart = newIndex < 0 ? 0 : newIndex;
                    SelectionLength = 0;

                    // When Text is bound to a string property named directly by the binding path,
                    // the value is also written to the data item by reflection if it differs.
                    // GetProperty does not resolve a dotted path, so nothing is written in that
                    // case.
                    BindingExpression be = GetBindingExpression(TextProperty);
                    if (be != null && be.DataItem != null)
                    {
                        PropertyInfo pi = be.DataItem.GetType().GetProperty(be.ParentBinding.Path.Path);
                        if (pi != null && pi.PropertyType == typeof(string))
                        {
                            string expVal = pi.GetValue(be.DataItem, null) as string;
                            if (!newText.Equals(expVal))
                            {
                                pi.SetValue(be.DataItem, newText, null);
                            }
                        }
                    }
                }
                finally
                {
                    _isTextProcessing = false;
                }
            }
        }
        #endregion 内部メソッド

        #region プロパティ

        /// <summary>
        /// TextBoxExに入力可能な文字種を指定するプロパティ
        /// </summary>
        public static readonly DependencyProperty InputKindProperty =
            DependencyProperty.Register("InputKind",
                                        typeof(InputKind),
                                        typeof(TextBoxEx),
                                        new PropertyMetadata(InputKind.NoLimit, OnInputKindChangedCallback));

        private static void OnInputKindChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBoxEx textBoxEx = d as TextBoxEx;

            // NoLimit turns the IME on and the restricted kinds turn it off. CoerceIsImeEnabled
            // enforces the off state in any case.
            switch ((InputKind)e.NewValue)
            {
                case InputKind.NoLimit:
                    textBoxEx.IsImeEnabled = true;
                    break;
                case InputKind.Ascii:
                case InputKind.NumOnly:
                case InputKind.IpAddress:
                    textBoxEx.IsImeEnabled = false;
                    break;
            }
            string newValue;
            // The current text is refiltered under the new kind, e.g. "ab12" becomes "12" when
            // switching to NumOnly.
            if (textBoxEx.TryParseText(textBoxEx.Text, out newValue))
            {
                // 新環境値が表示用テキストと異なるならテキストに設定する
                textBoxEx.SetText(newValue);
            }
            // Turning IsUndoEnabled off empties the undo stack, so states entered under the
            // previous kind cannot be restored.
            if (textBoxEx.IsUndoEnabled)
            {
                // 参照されているので IsUndoEnabled を使用して強制リセット
                textBoxEx.IsUndoEnabled = false;
                textBoxEx.IsUndoEnabled = true;
            }
        }

        /// <summary>
        /// TextBoxExの InputMethodIsEnabled プロパティを強制的に制御する
        ///  InputKindNumOnly_* の場合は常に IME = 無効
        /// </summary>
        public static readonly DependencyProperty IsImeEnabledProperty =
            DependencyProperty.Register("IsImeEnabled",
                                        typeof(bool),
                                        typeof(TextBoxEx),
                                        new PropertyMetadata(true, OnIsImeEnabledChangedCallback, CoerceIsImeEnabled));

        private static object CoerceIsImeEnabled(DependencyObject d, object value)
        {
            bool coercedValue = (bool)value;

            // Coercion overrides any requested value: for Ascii, NumOnly and IpAddress, the
            // effective IsImeEnabled is false even when true is set.
            switch ((d as TextBoxEx).InputKind)
            {
                case InputKind.Ascii:
                case InputKind.NumOnly:
                case InputKind.IpAddress:
                    coercedValue = false;
                    break;
            }

            return coercedValue;
        }

        private static void OnIsImeEnabledChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Applies the effective value to this box's InputMethod.IsInputMethodEnabled attached
            // property.
            InputMethod.SetIsInputMethodEnabled(d, (bool)e.NewValue);
        }

        /// <summary>
        /// TextBoxに入力した時にすべて選択状態にするか
        /// </summary>
        public static readonly DependencyProperty IsFocusedSelectAllProperty =
            DependencyProperty.Register("IsFocusedSelectAll",
                                        typeof(bool),
                                        typeof(TextBoxEx),
                                        new PropertyMetadata(false));

        /// <summary>入力可能な文字種を取得／設定するプロパティ</summary>
        public InputKind InputKind
        {
            get { return (InputKind)GetValue(InputKindProperty); }
            set { SetValue(InputKindProperty, value); }
        }

        /// <summary>現在配置されている Control の IME 変化状態を取得／設定するプロパティ</summary>
        public bool IsImeEnabled
        {
            get { return (bool)GetValue(IsImeEnabledProperty); }
            set { SetValue(IsImeEnabledProperty, value); }
        }

        /// <summary>
        /// TextBoxに入力した時にすべて選択状態にするか
        /// </summary>
        public bool IsFocusedSelectAll
        {
            get { return (bool)GetValue(IsFocusedSelectAllProperty); }
            set { SetValue(IsFocusedSelectAllProperty, value); }
        }

        #endregion プロパティ
    }
}
