/*
 * Wizard page that collects a certificate authority name and server. DetectCAButton_Click asks
 * MSCertAuthority.DetermineCA to fill both text boxes. nextButton_Click builds an MSCertAuthority
 * from the two boxes and stores it on the shared engine. Its bool result tells the caller whether
 * the wizard may move on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for CAPage.xaml
    /// </summary>
    public partial class CAPage : UserControl
    {

        public ImageBrush bkgnd;
        private RCFGEngine.RCFGEngineMain Engine;

        public CAPage(RCFGEngine.RCFGEngineMain engine)
        {
            InitializeComponent();
            // Resolved once from the page resources; FindResource throws if the CABkgnd key cannot
            // be found.
            bkgnd = (ImageBrush)FindResource("CABkgnd");
            Engine = engine;
        }
        public bool nextButton_Click()
        {
            try
            {
                // The new authority is stored on the engine before its Validated flag is checked,
                // so a failed check still leaves it assigned.
                Engine.MSCertAuth = new RCFGEngine.MSCertAuthority(CANameTextBox.Text, CAServerTextBox.Text);

                if (!Engine.MSCertAuth.Validated)
                {
                    MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                        BrireTix.Properties.Resources.CAUnableConnect, BrireTix.Properties.Resources.OK, null);
                    msgBox.ShowDialog();
                    DetectCAButton.Focus();
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                // Same warning and focus move as the not-validated case, so a thrown error and a
                // failed validation look alike to the user.
                MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.CAUnableConnect, BrireTix.Properties.Resources.OK, null);
                msgBox.ShowDialog();
                DetectCAButton.Focus();
                return false;
            }
        }

        private void DetectCAButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string CAName = "";
                string CAServer = "";
                // DetermineCA fills both strings by ref; on false they are ignored and the text
                // boxes keep what the user typed.
                if (!RCFGEngine.MSCertAuthority.DetermineCA(ref CAName, ref CAServer))
                {
                    MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                        BrireTix.Properties.Resources.CAUnableDetermine, BrireTix.Properties.Resources.OK, null);
                    msgBox.ShowDialog();
                    return;
                }
                CAServerTextBox.Text = CAServer;
                CANameTextBox.Text = CAName;
            }
            catch (Exception)
            {
                MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.CAUnableDetermine, BrireTix.Properties.Resources.OK, null);
                msgBox.ShowDialog();
            }

        }

    }
}
