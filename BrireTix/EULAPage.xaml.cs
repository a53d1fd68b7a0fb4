/*
 * Shows the license agreement from an RTF file and reports the state of the acceptance checkbox to
 * the main window through the callback as an EulaState. Each time the page loads, the current
 * checkbox state is sent before the file is read again; if reading fails, an error box is shown
 * and End is sent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for EULAPage.xaml
    /// </summary>
    public partial class EulaPage : UserControl
    {
        public ImageBrush bkgnd;

        private MainWindow.MainWindowCallback m_mainCallback = null;

        public EulaPage(MainWindow.MainWindowCallback CallbackFunc)
        {
            InitializeComponent();

            bkgnd = (ImageBrush)FindResource("EULABkgnd");

            m_mainCallback = CallbackFunc;
        }
        public void DisplayEula()
        {
            try
            {
                using (FileStream fileStream = File.OpenRead(App.BasePath + @"\resources\eula.rtf"))
                {
                    // The range spans the whole document, so Load replaces any text from an
                    // earlier visit instead of appending to it.
                    TextRange eulaTextRange = new TextRange(eulaRichTextBox.Document.ContentStart, eulaRichTextBox.Document.ContentEnd);
                    eulaTextRange.Load(fileStream, System.Windows.DataFormats.Rtf);
                }
            }
            catch (Exception)
            {
                // a missing agreement, or one that cannot be read, ends the wizard
                MsgBox dlgMsg = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error, Properties.Resources.ErrorEULA, Properties.Resources.OK, null);
                dlgMsg.ShowDialog();
                m_mainCallback(WizardStepPage.EULA, (Int32)EulaState.End);
            }
        }

        private void acceptEulaCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            m_mainCallback(WizardStepPage.EULA, (Int32)EulaState.Enable);
        }

        private void acceptEulaCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            m_mainCallback(WizardStepPage.EULA, (Int32)EulaState.Disable);
        }

        private void EulaPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The checkbox keeps its state between visits; only an explicit false sends Disable,
            // while true or null sends Enable.
            if (acceptEulaCheckBox.IsChecked == false)
            {
                m_mainCallback(WizardStepPage.EULA, (Int32)EulaState.Disable);
            }
            else
            {
                m_mainCallback(WizardStepPage.EULA, (Int32)EulaState.Enable);
            }

            DisplayEula();
        }
    }
}
