/*
 * Gives keyboard focus to a WPF element and reports whether a focus request succeeded.
 */
namespace FaxReply.UI.App_Code
{
    using System.Windows;

    public sealed class UIUtility
    {
        public static bool SetFocus(UIElement target)
        {
            bool flag = false;
            if ((target != null) && target.Focusable)
            {
                // Skips Focus when already focused, so that case returns false.
                if (!target.IsFocused || !target.IsKeyboardFocused)
                {
                    flag = target.Focus();
                }
            }
            return flag;
        }
    }
}
