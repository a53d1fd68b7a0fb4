/*
 * Collects a certificate response file, a certificate authority name and server, and a vendor,
 * checks them, and hands the install to a CertInstallWorker that runs off the UI thread.
 * CertInstall_Click runs VerifyInput, starts the spinner, tells the main window the loop has begun
 * and starts the worker. The worker reports back through InstallFinish, which stops the spinner,
 * tells the main window the loop has ended and shows a message for the returned state. The
 * constructor stores the page in the static Instance, which the worker uses to reach this page's
 * Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Microsoft.Win32;
using RCFGEngine;


namespace BrireTix
{
    /// <summary>
    /// Interaction logic for CertInstallPage.xaml
    /// </summary>
    public partial class CertInstallPage : UserControl
    {
        #region Public Members
        /// <summary>
        /// Background brush looked up by the CertInstallBkgnd key in the constructor; FindResource
        /// throws if the key cannot be found, so the page cannot be built without that resource.
        /// </summary>
        public ImageBrush bkgnd;
        #endregion

        #region Private Members
        /// <summary>
        /// Shared engine: its VendorList fills the vendor combo, and VerifyCA stores the CA object
        /// it builds in its MSCertAuth.
        /// </summary>
        private RCFGEngineMain Engine;
        /// <summary>
        /// Main window callback, called with this page's step and an event code when an install
        /// starts, when it ends, and when the user declines another install.
        /// </summary>
        private MainWindow.MainWindowCallback m_mainCallback;
        #endregion

        #region Public Fields
        /// <summary>
        /// Holds the most recently constructed page; CertInstallWorker reads it when it reports a
        /// result, so a later construction becomes the Dispatcher source for workers still running.
        /// </summary>
        public static CertInstallPage _certInstallPage;
        /// <summary>
        /// Set to a new worker on each CertInstall_Click; null until the first install starts.
        /// </summary>
        public CertInstallWorker Worker = null;
        #endregion

        #region Public Properties
        public static CertInstallPage Instance
        {
            get
            {
                return _certInstallPage;
            }
            set
            {
                _certInstallPage = value;
            }
        }
        #endregion

        #region Constructor
        public CertInstallPage(RCFGEngineMain engine, MainWindow.MainWindowCallback CallbackFunc)
        {
            InitializeComponent();

            bkgnd = (ImageBrush)FindResource("CertInstallBkgnd");

            Engine = engine;
            m_mainCallback = CallbackFunc;
            Instance = this;
        }
        #endregion

        /// <summary>
        /// Fills the vendor combo with the engine's vendor names in sorted order. The combo is
        /// cleared first, so a second call replaces the list instead of appending to it. Duplicate
        /// names are kept, and the default string sort is culture-aware, so names B, a, C come out
        /// as a, B, C.
        /// </summary>
        public void InitPageSettings()
        {
            // Sort the list of vendor objects
            List<string> VendorComboList = new List<string>();
            foreach (Vendor v in Engine.VendorList)
            {
                VendorComboList.Add(v.VendorName);
            }
            VendorComboList.Sort();

            VendorCombo.Items.Clear();
            foreach (string s in VendorComboList)
            {
                VendorCombo.Items.Add(s);
            }
        }

        /// <summary>
        /// Nothing starts unless VerifyInput passes, and that check guarantees a vendor is
        /// selected, so SelectedItem is not null below. The worker receives the vendor name and
        /// file path as they are at this moment, so later edits to the boxes do not reach a running
        /// install.
        /// </summary>
        public void CertInstall_Click( object sender, RoutedEventArgs e )
        {
            if (!VerifyInput())
            {
                return;
            }

            StartSpinner();

            m_mainCallback(WizardStepPage.CertInstall, (int)EventCodes.CallbackWindowEventCodes.CILoopCode);

            InstallCallback installCallBack = new InstallCallback(InstallFinish);
            Worker = new CertInstallWorker(VendorCombo.SelectedItem.ToString(), certResponseFile.Text, installCallBack);

            // Lets fire off a background worker process to do the install.
            NoArgDelegate workerThread = new NoArgDelegate(Worker.InstallCert);
            // BeginInvoke on a delegate runs InstallCert on a thread-pool thread and returns at
            // once; no EndInvoke is used, so the result comes back only through InstallFinish.
            workerThread.BeginInvoke(null, null);
        }

        /// <summary>
        /// Runs on the UI thread because the worker sends it through the page Dispatcher. The
        /// spinner and the main window state are reset before any message box appears. UnknownError
        /// shows the same text as InstallError.
        /// </summary>
        public void InstallFinish(CertInstallReturnState InstallReturnState)
        {
            // install thread complete, stop GUI spinner
            StopSpinner();

            // Adjust the action/prompt texts.
            m_mainCallback(WizardStepPage.CertInstall, (int)EventCodes.CallbackWindowEventCodes.EndCILoopCode);

            if (InstallReturnState == CertInstallReturnState.ChainError)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this), 
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.InstallCertChainError, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                return;
            }
            else if (InstallReturnState == CertInstallReturnState.InstallError)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this),
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.InstallCertError, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                return;
            }
            else if (InstallReturnState == CertInstallReturnState.VerifyError)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this),
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.InstallCertVerifyError,
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                return;
            }
            else if (InstallReturnState == CertInstallReturnState.UnknownError)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this),
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.InstallCertError,
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                return;
            }
            else if (InstallReturnState == CertInstallReturnState.InstallSucess)
            {
                // On success the user is asked whether to install another. No ends the wizard
                // through the main window callback. Yes clears the file box and moves focus to
                // Browse, so a new response file can be picked while the CA and vendor entries
                // stay as they are.
                MsgBox msg = new MsgBox(Window.GetWindow(this), 
                    MsgBox.Type.YesNo,
                    BrireTix.Properties.Resources.InstallAnother,
                    BrireTix.Properties.Resources.Yes, 
                    BrireTix.Properties.Resources.No);
                bool? DoAgain = msg.ShowDialog();

                if (!((bool)DoAgain))
                {
                    m_mainCallback(WizardStepPage.CertInstall, (int)EventCodes.CallbackWindowEventCodes.EndWizardMessage);
                }
                else
                {
                    certResponseFile.Text = "";
                    BrowseButton.Focus();
                }
            }
        }

        #region Spinner functions
        /// <summary>
        /// Shows both images and rotates image1 about its centre from 0 to 360 degrees every 3
        /// seconds until StopSpinner runs. A new RotateTransform is assigned each time, so every
        /// start begins at 0 degrees.
        /// </summary>
        private void StartSpinner()
        {
            // Spinning icon to indicate execution thread working.
            image2.Visibility = Visibility.Visible;
            image1.Visibility = Visibility.Visible;

            DoubleAnimation myDoubleAnimation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(3)));
            RotateTransform myRotateTransform = new RotateTransform();
            image1.RenderTransform = myRotateTransform;
            image1.RenderTransformOrigin = new Point(0.5, 0.5);
            myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            image1.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, myDoubleAnimation);
        }

        private void StopSpinner()
        {
            // Passing null removes the rotation animation from the transform before the images are
            // hidden.
            image1.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, null);
            image1.Visibility = Visibility.Hidden;
            image2.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// DetermineCA fills the name and server through its ref arguments. A false result or any
        /// exception shows the same CAUnableDetermine message and leaves both CA text boxes as they
        /// were.
        /// </summary>
        private void DetectCAButton_Click(object sender, RoutedEventArgs e)
        {
            // Try to do some magic to see if the current logged on user has explict
            // permissions to request certificates.  ie. is an Enterprise CA.
            try
            {
                string CName = "";
                string CServer = "";
                if (!MSCertAuthority.DetermineCA(ref CName, ref CServer))
                {
                    MsgBox msg = new MsgBox(Window.GetWindow(this), 
                        MsgBox.Type.Information,
                        BrireTix.Properties.Resources.CAUnableDetermine, 
                        BrireTix.Properties.Resources.OK);
                    CAServerTextBox.Focus();
                    msg.ShowDialog();
                    return;
                }

                // Provide discovered Certificate stuff back to the user.
                CAServerTextBox.Text = CServer;
                CANameTextBox.Text = CName;
            }
            catch(Exception)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this),
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.CAUnableDetermine, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                CAServerTextBox.Focus();
            }
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = System.Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
            openFileDialog.Filter = "cer files (*.cer)|*.cer|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 makes All files the default filter while the .cer
            // filter stays available.
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;

            // A cancelled dialog returns false and leaves the box untouched. A chosen file that
            // fails VerifyCertificateFile empties the box after that method has shown its own
            // message.
            if (openFileDialog.ShowDialog().Value)
            {
                // Verify the selected file is indeed a good certificate response file.
                if (VerifyCertificateFile(openFileDialog.FileName))
                {
                    certResponseFile.Text = openFileDialog.FileName;
                }
                else
                {
                    certResponseFile.Text = "";
                    BrowseButton.Focus();
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order (file, then CA, then vendor) and stop at the first failure,
        /// so only one message appears per click. Each failing check shows its message and moves
        /// focus to the related control.
        /// </summary>
        private bool VerifyInput()
        {
            if (!VerifyCertificateFile(certResponseFile.Text))
            {
                return false;
            }
            else if (!VerifyCA())
            {
                return false;
            }
            else if (VendorCombo.SelectedIndex == -1)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this), 
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.CertInstallVendorError, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                VendorCombo.Focus();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Builds an MSCertAuthority from the name and server boxes and reads its Validated flag.
        /// The new object is stored on Engine.MSCertAuth before the check, so the engine keeps the
        /// last attempt even when it fails. An exception during construction is treated like an
        /// unvalidated CA, and both cases move focus to the Detect button.
        /// </summary>
        private bool VerifyCA()
        {
            //
            // To validate the CA is a CA and reachable.
            //
            try
            {
                // Determine if the text in the CA text boxes constitute a valid CA name and Server
                Engine.MSCertAuth = new MSCertAuthority(CANameTextBox.Text, CAServerTextBox.Text);

                // See if the data constitutes a valid CA.
                if (!Engine.MSCertAuth.Validated)
                {
                    MsgBox msg = new MsgBox(Window.GetWindow(this), 
                        MsgBox.Type.Information,
                        BrireTix.Properties.Resources.CAUnableConnect, 
                        BrireTix.Properties.Resources.OK);
                    msg.ShowDialog();
                    DetectCAButton.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this), 
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.CAUnableConnect, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                DetectCAButton.Focus();
                return false;
            }
        }

        /// <summary>
        /// Accepts a path only if the file exists and X509Certificate2 can load it; the loaded
        /// object serves only as a test. A CryptographicException gives the CertResponseFileError
        /// message. A missing file or any other exception ends in the outer catch with
        /// ErrorFileOpen.
        /// </summary>
        private bool VerifyCertificateFile(String FullFileName)
        {
            try
            {
                if (File.Exists(FullFileName))
                {
                    try
                    {
                        X509Certificate2 actionCert = new X509Certificate2(FullFileName);
                    }
                    catch (System.Security.Cryptography.CryptographicException)
                    {
                        MsgBox msg = new MsgBox(Window.GetWindow(this), 
                            MsgBox.Type.Information, 
                            BrireTix.Properties.Resources.CertResponseFileError, 
                            BrireTix.Properties.Resources.OK);
                        certResponseFile.Focus();
                        msg.ShowDialog();
                        return false;
                    }
                }
                else
                {
                    // an empty box or a missing file: reported as a file that cannot be opened
                    throw new FileNotFoundException(BrireTix.Properties.Resources.ErrorFileOpen, FullFileName);
                }
                return true;
            }
            catch (Exception)
            {
                MsgBox msg = new MsgBox(Window.GetWindow(this), 
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.ErrorFileOpen, 
                    BrireTix.Properties.Resources.OK);
                msg.ShowDialog();
                certResponseFile.Focus();
                return false;
            }
        }

        #endregion
    }
}
