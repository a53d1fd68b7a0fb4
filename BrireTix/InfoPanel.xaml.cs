/*
 * Handles the hyperlinks in the side panel, each handler taking the link target from the event's
 * URI. Web links open with iexplore.exe after the user confirms, PDF names are resolved under the
 * Resources folder and opened with AcroRD32.exe, folder names are resolved under App.BasePath and
 * opened in Explorer.exe, and the e-mail handler passes its URI to a hidden navigation window.
 * Missing files or folders and failed launches end in an error box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Diagnostics;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for InfoPanel.xaml
    /// </summary>
    public partial class InfoPanel : UserControl
    {
        public ImageBrush infoPanelBkgnd;

        public InfoPanel()
        {
            InitializeComponent();

            infoPanelBkgnd = (ImageBrush)FindResource("infoPanelBkgnd");
        }

        #region Hyperlink Requested Navigation Handlers

        private void ShowWebPage(object sender, RequestNavigateEventArgs e)
        {
            if (ConfirmExternalBrowsing())
            {
                // For this particular application, we want the hyperlinks to be opened with IE
                this.Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    Process.Start(@"iexplore.exe", e.Uri.ToString());
                    e.Handled = true;
                }
                catch (System.Exception)
                {
                    MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.IExplorerNotFound, Properties.Resources.OK, null);
                    dlgMsg.ShowDialog();
                }
                // Reached after both success and the error box, so the wait cursor is restored
                // whether the launch worked or not.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void ShowPDFDoc(object sender, RequestNavigateEventArgs e)
        {
            // The URI is used as a file name under Resources: for a link to a.pdf the path checked
            // and launched is App.BasePath\Resources\a.pdf. FileExists shows its own error box, so
            // a false result just ends the handler.
            if (FileExists(App.BasePath + "\\Resources\\" + e.Uri.ToString()))
            {
                // For this particular application, we want the PDF documents to be opened with AcroRd32
                this.Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    // The path is wrapped in quotes so a base path with spaces reaches the reader
                    // as one argument.
                    Process.Start(@"AcroRD32.exe", "\"" + App.BasePath + "\\Resources\\" + e.Uri.ToString() + "\"");
                    e.Handled = true;
                }
                catch (System.Exception)
                {
                    MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.AdobeReaderNotFound, Properties.Resources.OK, null);
                    dlgMsg.ShowDialog();
                }
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void ShowEmailUtility(object sender, RequestNavigateEventArgs e)
        {
            // The hidden window is given the URI as its Source and closed right away, so the
            // link's target is handed on without a window appearing.
            NavigationWindow win = new NavigationWindow();
            win.Visibility = Visibility.Hidden;
            win.Source = e.Uri;
            win.Close();
        }

        private void ShowLocalFolder(object sender, RequestNavigateEventArgs e)
        {
            if (System.IO.Directory.Exists(App.BasePath + "\\" + e.Uri.ToString()))
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                Process.Start(@"Explorer.exe", "\"" + App.BasePath + "\\" + e.Uri.ToString() + "\"");
                e.Handled = true;
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            else
            {
                MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.FolderDoesNotExist, Properties.Resources.OK, null);
                dlgMsg.ShowDialog();
            }
        }
        #endregion

        #region Utility Actions
        public Boolean ConfirmExternalBrowsing()
        {
            MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.HTMLRedirection, Properties.Resources.OK, Properties.Resources.Cancel);
            // The dialog offers OK and Cancel; the handler goes on only when the cast result is
            // true.
            return ((Boolean)dlgMsg.ShowDialog());
        }

        public Boolean FileExists(string filename)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(filename);
            if (file.Exists)
            {
                return true;
            }
            else
            {
                MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.ErrorFileOpen + filename, Properties.Resources.OK, null);
                dlgMsg.ShowDialog();
                return false;
            }
        }
        #endregion // Utility Actions
    }
}
