/*
 * Requirements page whose Validate check warns when MSCertAuthority.AnyCA reports no certificate
 * authority, and lets the user choose whether to continue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrireTix.Properties;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for ReqPage.xaml
    /// </summary>
    public partial class ReqPage : UserControl
    {
        public ImageBrush bkgnd;
        private MainWindow.MainWindowCallback m_mainCallback;
        public ReqPage(MainWindow.MainWindowCallback CallbackFunc)
        {
            InitializeComponent();
            bkgnd = (ImageBrush)FindResource("ReqBkgnd");
            m_mainCallback = CallbackFunc;
        }


        public bool Validate()
        {
            if (!RCFGEngine.MSCertAuthority.AnyCA())
            { 
                MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.CAWarningContinue,
                    BrireTix.Properties.Resources.OK, BrireTix.Properties.Resources.Cancel);
                bool? result = msgBox.ShowDialog();
                // Only an explicit Cancel (false) stops here, reporting WizardStepPage.Req with -1
                // to the callback. OK, or a null result from closing the box without a button,
                // counts as continuing.
                if (result == false)
                {
                    m_mainCallback(WizardStepPage.Req, -1);
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }
    }
}
