using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Windows.Media;

// This file implements the NWDetectPage UserControl that provides the
// user interface for Detect NW Drivers.

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for NWDetectPage.xaml
    /// </summary>
    public partial class NWDetectPage : UserControl
    {

        // public member
        public ImageBrush bkgnd;

        public NWDetectPage()
        {
            InitializeComponent();

            // FindResource throws if the key is found neither here nor in the application
            // resources.
            bkgnd = (ImageBrush)this.FindResource("NWDetectBkgnd");

        }

        private void Scout_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The cursor is reset after either path because the catch does not rethrow, and the
            // error box is shown while the wait cursor is still set.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Launch a new browser window to navigate to the scout resource web page.
                Process.Start("iexplore.exe", e.Uri.ToString());
                e.Handled = true;
            }
            catch (System.Exception)
            {
                // Any failure to start the process brings up this message, not only a missing
                // executable.
                MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.IExplorerNotFound, Properties.Resources.OK, null);
                dlgMsg.ShowDialog();
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

    }
}
