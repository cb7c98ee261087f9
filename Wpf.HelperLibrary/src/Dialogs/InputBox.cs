/*
 * Builds a modal one-line text prompt in code and returns its text through the static Show call.
 * The private constructor lays out the prompt, text box and OK/Cancel buttons, and Show reads the
 * box only when the dialog ends with OK.
 */
using System.Windows;
using System.Windows.Controls;

namespace Wpf.HelperLibrary.Dialogs
{
    /// <summary>
    /// A small dialog that asks for one line of text.
    /// </summary>
    public class InputBox : Window
    {
        private readonly TextBox _TextBox;

        private InputBox(string title, string prompt, string defaultText)
        {
            Title = title;
            Width = 350;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Without a running application the owner stays null.
            Owner = Application.Current == null ? null : Application.Current.MainWindow;

            _TextBox = new TextBox { Text = defaultText, Margin = new Thickness(0, 5, 0, 5) };
            Button okButton = new Button { Content = "OK", Width = 75, Margin = new Thickness(0, 0, 5, 0), IsDefault = true };
            // Setting DialogResult closes the dialog; Cancel needs no handler, as IsCancel closes
            // it with false.
            okButton.Click += (sender, e) => DialogResult = true;
            Button cancelButton = new Button { Content = "Cancel", Width = 75, IsCancel = true };

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);
            StackPanel panel = new StackPanel { Margin = new Thickness(5) };
            panel.Children.Add(new TextBlock { Text = prompt });
            panel.Children.Add(_TextBox);
            panel.Children.Add(buttons);
            Content = panel;
            // Focus waits for Loaded, after the window is shown; selecting all lets typing replace
            // the default text.
            Loaded += (sender, e) => { _TextBox.Focus(); _TextBox.SelectAll(); };
        }

        /// <summary>
        /// Returns the entered text on OK, and null on Cancel or when the window is closed.
        /// </summary>
        public static string Show(string title, string prompt, string defaultText)
        {
            InputBox inputBox = new InputBox(title, prompt, defaultText);
            // ShowDialog returns a nullable bool, so both false and null give null.
            return inputBox.ShowDialog() == true ? inputBox._TextBox.Text : null;
        }
    }
}
