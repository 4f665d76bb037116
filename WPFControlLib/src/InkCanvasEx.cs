/*
 * An InkCanvas that keeps a full-size background rectangle as its first child and, while
 * is_Multi_TextBoxs is true, keeps editing inside its own rendered area. The rectangle's Fill is
 * exposed as BackgroundEx, its size follows the canvas through bindings, and selection changes
 * filter it out so it cannot be picked. Selection moves and resizes that would leave the area are
 * cancelled, and ink drawing that leaves the area releases mouse capture. The Delete key is held
 * back in Select mode, and Cut, Copy and Paste commands are routed to virtual handlers for derived
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WPFControlLib
{
    /// <summary>
    /// 拡張InkCanvas
    /// </summary>
    public class InkCanvasEx : InkCanvas
    {
        //背景
        public Brush BackgroundEx
        {
            // BackgroundEx reads and writes the Fill of the internal rectangle, not
            // InkCanvas.Background, so the brush is drawn by that child element.
            get { return _rectBackImage.Fill; }
            set { _rectBackImage.Fill = value; }
        }

        /// <summary>
        /// The rectangle has no stroke, so it covers exactly its bound width and height with no
        /// outline.
        /// </summary>
        private Rectangle _rectBackImage = new Rectangle
        {
            Stroke = null,
            StrokeThickness = 0
        };

        /// <summary>
        /// MultiBoxｸﾗｽの描画領域
        /// </summary>
        public bool is_Multi_TextBoxs = true;

        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        public InkCanvasEx()
        {
            //RelativeSource.FindAncestorの使用法
            // http://www.atmarkit.co.jp/ait/articles/1502/02/news111.html

            Binding bindingWidth = new Binding(FrameworkElement.ActualWidthProperty.Name)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(InkCanvasEx), 1),
                Mode = BindingMode.OneWay
            };

            // Both bindings look for the nearest InkCanvasEx ancestor. Because the rectangle is a
            // child of this canvas, that ancestor is this canvas, so the rectangle's Width and
            // Height follow its ActualWidth and ActualHeight one way.
            Binding bindingHeight = new Binding(FrameworkElement.ActualHeightProperty.Name)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(InkCanvasEx), 1),
                Mode = BindingMode.OneWay
            };

            _rectBackImage.SetBinding(Rectangle.WidthProperty, bindingWidth);
            _rectBackImage.SetBinding(Rectangle.HeightProperty, bindingHeight);

            // Added in the constructor, the rectangle is the first child, so elements added later
            // render above it.
            this.Children.Add(_rectBackImage);

            // These bindings send the Cut, Copy and Paste commands to the three virtual
            // OnSelection handlers, which derived classes override.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, this.OnSelectionCut));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, this.OnSelectionCopy));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, this.OnSelectionPaste));
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            //Tips)
            //http://www.atmarkit.co.jp/ait/articles/1406/12/news147.html

            switch (e.Key)
            {
                // While the canvas itself has keyboard focus, Delete is marked handled in Select
                // mode, which stops the built-in deletion of the selection. In every other editing
                // mode Handled is set to false.
                case Key.Delete:
                    if (this.IsKeyboardFocused)
                    {
                        //ＷＰＦ側標準のＤｅｌｅｔｅキー対応を抑止
                        e.Handled = this.EditingMode.Equals(InkCanvasEditingMode.Select);
                    }
                    break;
            }

            // The base method runs for every key, including a Delete that was marked handled
            // above.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Inkの選択
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanging(InkCanvasSelectionChangingEventArgs e)
        {
            // The background rectangle is filtered out of every selection, so a lasso or
            // select-all never grabs, moves or deletes it. Other selected elements pass through
            // unchanged.
            IEnumerable<UIElement> newSelectedElements = e.GetSelectedElements().Where(element => !element.Equals(this._rectBackImage));

            //背景含めずにSetする
            e.SetSelectedElements(newSelectedElements);

            base.OnSelectionChanging(e);
        }


        /// <summary>
        /// Inkのリサイズのチェック
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionResizing(InkCanvasSelectionEditingEventArgs e)
        {
            // With is_Multi_TextBoxs false, the base behavior applies with no bounds check.
            if (!is_Multi_TextBoxs)
            {
                base.OnSelectionResizing(e);
                return;
            }

            // NewRectangle is the proposed selection bounds, and the change is cancelled if any
            // edge falls outside 0..RenderSize. On a 400-wide canvas, X = 350 with Width = 80
            // gives a right edge of 430 > 400, so the resize is cancelled and the base method is
            // not called. An edge lying exactly on the border is allowed.
            Size rsize = this.RenderSize;

            if (e.NewRectangle.X < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.NewRectangle.Y < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.NewRectangle.X + e.NewRectangle.Width > rsize.Width)
            {
                e.Cancel = true;
                return;
            }
            if (e.NewRectangle.Y + e.NewRectangle.Height > rsize.Height)
            {
                e.Cancel = true;
                return;
            }

            base.OnSelectionResizing(e);
        }

        /// <summary>
        /// Inkの移動のチェック
        /// </summary>
        /// <param name="e">初期化データ</param>
        protected override void OnSelectionMoving(InkCanvasSelectionEditingEventArgs e)
        {
            if (!is_Multi_TextBoxs)
            {
                base.OnSelectionMoving(e);
                return;
            }

            // The same four bounds checks as for resizing apply to moves; dragging the selection
            // to Y = -5, for instance, cancels the move.
            Size rsize = this.RenderSize;

            if (e.NewRectangle.X < 0)
            {
                e.Cancel = true;
                return;
            }

            if (e.NewRectangle.Y < 0)
            {
                e.Cancel = true;
                return;
            }

            if (e.NewRectangle.X + e.NewRectangle.Width > rsize.Width)
            {
                e.Cancel = true;
                return;
            }

            if (e.NewRectangle.Y + e.NewRectangle.Height > rsize.Height)
            {
                e.Cancel = true;
                return;
            }

            base.OnSelectionMoving(e);
        }

        /// <summary>
        /// ﾏｳｽの移動
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!is_Multi_TextBoxs)
            {
                base.OnMouseMove(e);
                return;
            }

            // The check covers only ink drawing with the left button held; other editing modes and
            // moves without a pressed button go straight to the base method.
            if (this.EditingMode != InkCanvasEditingMode.Ink)
            {
                base.OnMouseMove(e);
                return;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                base.OnMouseMove(e);
                return;
            }

            // The position is relative to this canvas, so valid points lie within 0..RenderSize.
            // Outside that range, mouse capture is released and the base handler is skipped for
            // that move. On a 300-high canvas, Y = 310 ends capture, while a point exactly on an
            // edge still passes.
            Point pixpoint = e.GetPosition(this);

            if (pixpoint.X < 0)
            {
                this.ReleaseMouseCapture();
                return;
            }

            if (pixpoint.Y < 0)
            {
                this.ReleaseMouseCapture();
                return;
            }

            if (pixpoint.X > this.RenderSize.Width)
            {
                this.ReleaseMouseCapture();
                return;
            }

            if (pixpoint.Y > this.RenderSize.Height)
            {
                this.ReleaseMouseCapture();
                return;
            }

            base.OnMouseMove(e);
        }

        #region 編集ｺﾏﾝﾄﾞのﾊﾝﾄﾞﾗ群

        /// <summary>
        /// 選択したストラクチャー(InkとUIElement)の切り取り
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnSelectionCut(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 選択したストラクチャー(InkとUIElement)のコピー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnSelectionCopy(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 選択したストラクチャー(InkとUIElement)の貼り付け
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnSelectionPaste(object sender, ExecutedRoutedEventArgs e)
        {
        }

        #endregion
    }
}
