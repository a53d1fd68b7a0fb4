/*
 * Modal dialog that shows a message with up to two buttons. Both constructors place the window
 * relative to a parent, or center it on screen when there is none. They then label or hide the two
 * buttons, turn escaped line breaks into real ones and pick the warning icon. Clicking yes or no
 * sets DialogResult to true or false, which is what ShowDialog returns to the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for MsgBox.xaml
    /// </summary>
    public partial class MsgBox : Window
    {
        // Icons of the message kinds: only the warning icon is shown
        public static class Type
        {
            public const int Information = (int)Icons.info;
            public const int YesNo = (int)Icons.question;
        }

        public static class MsgTypes
        {
            public const int Error = (int)Icons.warning;
        }

        // Standard Message Box at the very center
        public MsgBox(Window parentWindow, int icon, string message,
                            string OKtext, string cancelText = null)
        {
            InitializeComponent();
            if (parentWindow == null)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                // Offsets from the parent's top-left corner: a parent at Left 100, Top 200 puts
                // the box at 225, 350.
                this.Left = parentWindow.Left + 125;
                this.Top = parentWindow.Top + 150;
            }
            buttonYes.Focus();
            // Passing null for a button's text hides that button instead of labelling it, so
            // callers pass a null cancelText for a single-OK box.
            if (cancelText == null)
            {
                buttonNo.Visibility = Visibility.Hidden;
            }
            else
            {
                buttonNo.Content = cancelText;
            }
            if (OKtext == null)
            {
                buttonYes.Visibility = Visibility.Hidden;
            }
            else
            {
                buttonYes.Content = OKtext;
            }
            // message must not be null. Resource strings hold the two characters backslash and n,
            // which are replaced here with real line breaks.
            messageBlock.Text = message.Replace("\\n",Environment.NewLine);
            // Only Icons.warning loads an image; any other value leaves msgBoxIcon as the markup
            // defines it.
            if (icon == (int)Icons.warning)
            {
                msgBoxIcon.Source = (ImageSource)FindResource("WarningIcon");
            }
        }

        // Alternate the location of the message box.  If True  - put it in the lower right corner.  If false - lower left.
        public MsgBox(Window parentWindow, int icon, string message,
                            string OKtext, string cancelText, bool lowerRight)
        {
            InitializeComponent();
            if (parentWindow == null)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else if (lowerRight)
            {
                // Lower right: a parent at Left 100, Top 200 gives 425, 450; the else branch gives
                // 105, 440.
                this.Left = parentWindow.Left + 325;
                this.Top = parentWindow.Top + 250;
            }
            else
            {                
                this.Left = parentWindow.Left + 5;
                this.Top = parentWindow.Top + 240;
            }
            buttonYes.Focus();
            if (cancelText == null)
            {
                buttonNo.Visibility = Visibility.Hidden;
            }
            else
            {
                buttonNo.Content = cancelText;
            }
            if (OKtext == null)
            {
                buttonYes.Visibility = Visibility.Hidden;
            }
            else
            {
                buttonYes.Content = OKtext;
            }
            messageBlock.Text = message.Replace("\\n", Environment.NewLine);
            if (icon == (int)Icons.warning)
            {
                msgBoxIcon.Source = (ImageSource)FindResource("WarningIcon");
            }
        }

        private void MsgBox_Close(object sender, RoutedEventArgs e)
        {
            // Closing this way leaves DialogResult unset, so ShowDialog returns null rather than
            // true or false.
            Close();
        }
        private void MsgBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

    }
}
