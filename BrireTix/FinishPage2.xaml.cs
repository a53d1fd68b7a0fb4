using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Diagnostics;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for FinishPage2.xaml
    /// </summary>
    public partial class FinishPage2 : UserControl
    {
        #region Public Members
        public ImageBrush bkgnd;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FinishPage2()
        {
            InitializeComponent();
            bkgnd = (ImageBrush)FindResource("Finish2Bkgnd");
        }

        #region Event Handlers

        /// <summary>
        /// Event handler for clicking the link to the survey URL - surveymonkey.com
        /// </summary>
        private void ShowSurveyLink(object sender, RequestNavigateEventArgs e)
        {
            if (ConfirmExternalBrowsing())
            {
                Cursor = Cursors.Wait;
                Process.Start("iexplore.exe", e.Uri.ToString());
                // Marking the event handled stops the Hyperlink from also navigating on its own.
                e.Handled = true;
                Cursor = Cursors.Arrow;
            }
        }
        #endregion

        /// <summary>
        /// Bring up warning MsgBox before browsing to an external site.
        /// </summary>
        public bool ConfirmExternalBrowsing()
        {
            MsgBox msg = new MsgBox(Window.GetWindow(this),
                MsgBox.Type.Information,
                BrireTix.Properties.Resources.HTMLRedirection,
                BrireTix.Properties.Resources.OK,
                BrireTix.Properties.Resources.Cancel);
            // ShowDialog returns a nullable bool. The cast throws if it comes back null, and
            // browsing goes ahead only on true.
            return (bool)msg.ShowDialog();
        }

    }

}
