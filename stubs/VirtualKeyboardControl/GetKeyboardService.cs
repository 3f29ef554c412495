// Stand-in for the unserved VirtualKeyboardControl package, written for this project: it keeps
// the package's entry points but shows a plain modal text dialog, not an on-screen keyboard.
using System.Windows;
using System.Windows.Controls;

namespace VirtualKeyboardControl
{
    /// <summary> Hands out the text-input keyboard. </summary>
    public static class GetKeyboardService
    {
        /// <summary> Returns a new keyboard; call it on the UI thread. </summary>
        public static VirtualKeyboard GetKeyboard()
        {
            return new VirtualKeyboard();
        }
    }

    /// <summary> Asks for text in a modal dialog. </summary>
    public class VirtualKeyboard
    {
        /// <summary>
        /// Shows a modal dialog seeded with <paramref name="text"/>; returns the typed text on OK
        /// and the original text on Cancel or when the window is closed.
        /// </summary>
        public string ShowKeyboard(string text)
        {
            var input = new TextBox
            {
                Text = text ?? string.Empty,
                AcceptsReturn = true,
                TextWrapping = TextWrapping.Wrap,
                MinHeight = 80,
                Margin = new Thickness(10)
            };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 90, Margin = new Thickness(5) };
            var cancel = new Button { Content = "Отмена", IsCancel = true, Width = 90, Margin = new Thickness(5) };

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(5)
            };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(input);

            var window = new Window
            {
                Title = "Ввод текста",
                Content = root,
                Width = 400,
                SizeToContent = SizeToContent.Height,
                Topmost = true,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // IsCancel already closes the dialog with a false result; OK sets true.
            ok.Click += (_, _) => window.DialogResult = true;
            window.Loaded += (_, _) =>
            {
                input.Focus();
                input.CaretIndex = input.Text.Length;
            };

            return window.ShowDialog() == true ? input.Text : text;
        }
    }
}
