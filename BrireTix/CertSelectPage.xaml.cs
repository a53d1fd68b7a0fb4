/*
 * Shows one radio button and description for each certificate the engine marks for display, and
 * records which one the user picks. The constructor pairs each engine certificate with a new radio
 * button once, and the same buttons are reused each time the page loads. On Loaded the page first
 * clears a checked button whose certificate is now hidden, then rebuilds the grid. Checking a
 * button stores its certificate in SelectedCertificate and asks the main window, through the
 * callback, to enable Next and Back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RCFGEngine;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for CertSelectPage.xaml
    /// </summary>
    public partial class CertSelectPage : UserControl
    {

        // Local structure for keeping track of Cert Selection Choices
        private struct CertificateOption{
            /// <summary>
            /// The struct is copied by foreach, but rb is a reference, so settings made through a
            /// copy reach the one button shown in the grid.
            /// </summary>
            public RadioButton rb;
            public Certificate certInfo;
        }

        public ImageBrush bkgnd;


        private RCFGEngineMain Engine = null;

        private MainWindow.MainWindowCallback m_mainCallback = null;

        private Certificate _SelectedCertificate;

        // list of CertificateOption structs
        private List<CertificateOption> CertificateList = null;


        public Certificate SelectedCertificate{
            get { return _SelectedCertificate; }
            set { _SelectedCertificate = value; }
        }



        public CertSelectPage(RCFGEngineMain engine, MainWindow.MainWindowCallback CallbackFunc)
        {
            InitializeComponent();

            bkgnd = (ImageBrush)FindResource("CertSelectBkgnd");

            Engine = engine;
            
            m_mainCallback = CallbackFunc;

            // Create display strucutre
            CertificateList = new List<CertificateOption>();

            // Add each certificate to list, initialize radio buttons
            foreach (Certificate cert in Engine.CertificateList)
            {
                CertificateOption opt = new CertificateOption();
                opt.certInfo = cert;
                opt.rb = new RadioButton();
                CertificateList.Add(opt);
            }
        }

        // setup the cert selection page
        public void DisplayOptions()
        {
            // layout Mode:  Radion Button, Cert Name, Cert Description


            Int32 i=1;
            // The buttons survive between loads, so they must be taken out of the grid before
            // being added again; Clear also drops the heading, which is put back first.
            CertSelectGrid.Children.Clear();
            CertSelectGrid.Children.Add(HeadingText);

            foreach (CertificateOption opt in CertificateList)
            {
                // Hidden certificates do not advance i, so visible rows stay packed: the first
                // visible one sits at top margin 48 with its description at 63, the second at 96
                // and 111.
                if (opt.certInfo.Display)
                {
                    opt.rb.Style = (Style)FindResource("RadioButton");

                    opt.rb.FontWeight = FontWeights.Bold;
                    opt.rb.Content = opt.certInfo.Name;
                    opt.rb.Margin = new Thickness(35, 48 * i , 66, 0);
                    opt.rb.Focusable = false;
                    opt.rb.Checked -= new RoutedEventHandler(RadioButtonChecked); // subscribed once, however often the page loads
                    opt.rb.Checked += new RoutedEventHandler(RadioButtonChecked);
                    CertSelectGrid.Children.Add(opt.rb);

                    TextBlock desc = new TextBlock();
                    desc.Text = opt.certInfo.Description;
                    desc.TextWrapping = TextWrapping.Wrap;
                    desc.Margin = new Thickness(53, 15 + (48 * i), 66, 0);
                    CertSelectGrid.Children.Add(desc);

                    i++;
                }
            }
        }

        private void RadioButtonChecked(Object sender, RoutedEventArgs e)
        {
            // WPF makes buttons in the same grid without a group name mutually exclusive, so at
            // most one is checked; if none is, SelectedCertificate keeps its old value.
            foreach (CertificateOption opt in CertificateList)
            {
                if (opt.rb.IsChecked == true)
                {
                    SelectedCertificate = opt.certInfo;
                }
            }
            m_mainCallback(WizardStepPage.CertSelect, (Int32)MainWindow.NavigateButtonsStates.NextBack);
        }

        private void CertSelectPage_Loaded(object sender, RoutedEventArgs e)
        {
            // check to see if page was initialized with wrong cert 
            // (happens when request cert reloaded into certificate states file from outside the utility
            // or on repeat)
            foreach (CertificateOption opt in CertificateList)
            {
                    if (opt.rb is RadioButton)
                    {
                        if (opt.rb.IsChecked == true)
                        {
                            // A certificate that is checked but no longer displayed is unchecked
                            // and Next is withheld; a checked visible one keeps Next enabled.
                            if (opt.certInfo.Display == false)
                            {
                                // reset 
                                opt.rb.IsChecked = false;
                                m_mainCallback(WizardStepPage.CertSelect, (Int32)MainWindow.NavigateButtonsStates.BackOnly);
                            }
                            else
                            {
                                m_mainCallback(WizardStepPage.CertSelect, (Int32)MainWindow.NavigateButtonsStates.NextBack);
                            }
                        }
                        
                    }
    
            }

            DisplayOptions();
        }
    }
}
