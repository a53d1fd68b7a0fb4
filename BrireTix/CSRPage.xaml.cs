/*
 * Turns the domains from NWDomainPage into a certificate request. InitPageSettings stores that
 * page and the certificate chosen on CertSelectPage and fills nameCombo, and genButton_Click reads
 * all three, so InitPageSettings must run first. For UCC and MultipleSSL types the click also asks
 * UccBox for further domains. RequestInf then writes a certreq INF to the temp folder, and
 * certreq.exe writes the .csr to the Desktop. Only a successful run shows the file path and calls
 * the callback with WizardStepPage.CSR.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RCFGEngine;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for CSRPage.xaml: makes the certificate request with certreq
    /// </summary>
    public partial class CSRPage : UserControl
    {
        public ImageBrush bkgnd;

        private RCFGEngineMain Engine;
        private NWDomainPage m_domainPage;
        /// <summary>
        /// Null when no certificate was selected; IsType is then false for every type, so names get
        /// the provisionserver. prefix and no alternative names.
        /// </summary>
        private Certificate m_certificate;

        public CSRPage(RCFGEngineMain engine)
        {
            InitializeComponent();
            bkgnd = (ImageBrush)FindResource("CSRBkgnd");
            Engine = engine;
        }

        /// <summary>
        /// Offers provisionserver.domain for each domain, or *.domain for a wildcard certificate
        /// </summary>
        public void InitPageSettings(NWDomainPage domainPage, CertSelectPage certSelectPage)
        {
            m_domainPage = domainPage;
            m_certificate = certSelectPage.SelectedCertificate;

            // For the domain corp.example this offers *.corp.example for WildCard and
            // provisionserver.corp.example for every other type.
            string prefix = IsType(CertificateTypes.WildCard) ? "*." : "provisionserver.";
            nameCombo.Items.Clear();
            foreach (string domain in domainPage.DomainList)
            {
                nameCombo.Items.Add(prefix + domain);
            }
            nameCombo.SelectedIndex = 0;
        }

        public void genButton_Click(object sender, RoutedEventArgs e, MainWindow.MainWindowCallback CallbackFunc)
        {
            string name = nameCombo.SelectedItem.ToString();
            List<string> dnsNames = new List<string>();

            // A multi-domain certificate names provisionserver in each further domain
            if (IsType(CertificateTypes.UCC) || IsType(CertificateTypes.MultipleSSL))
            {
                UccBox uccBox = new UccBox(Window.GetWindow(this), m_domainPage.DomainList, name);
                // ShowDialog gives a bool?, so a cancelled or closed box ends the click before any
                // file is written.
                if (uccBox.ShowDialog() != true)
                {
                    return;
                }
                // The chosen name leads the list: choosing provisionserver.a.example and then
                // b.example in the box gives provisionserver.a.example, provisionserver.b.example.
                // Other types leave the list empty, so the INF gets no alternative names.
                dnsNames.Add(name);
                foreach (string domain in uccBox.UCCDomainList)
                {
                    dnsNames.Add("provisionserver." + domain);
                }
            }

            string infFile = Path.GetTempPath() + "RCFGRequest.inf";
            // Windows file names cannot hold *, so *.corp.example becomes
            // wildcard.corp.example.csr on the Desktop.
            string requestFile = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + name.Replace("*", "wildcard") + ".csr";
            File.WriteAllText(infFile, RequestInf(name, dnsNames));

            // LocalSystem account does not have a valid PATH to find certreq.exe, therefore need to locate it explicitly
            String PathName = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\certreq.exe";
            // -new makes the key and the request from the INF, and -q keeps certreq from asking
            // questions; the paths are quoted in case they hold spaces. Output is kept so a
            // failure can be logged.
            ProcessController process = new ProcessController(PathName, "-new -q \"" + infFile + "\" \"" + requestFile + "\"", true);

            if (!process.Run())
            {
                RCFGdebug.Trace("An error was encountered while generating the certificate request.");
                RCFGdebug.Trace(process.Output);
                MsgBox error = new MsgBox(Window.GetWindow(this), MsgBox.MsgTypes.Error,
                    BrireTix.Properties.Resources.CSRError, BrireTix.Properties.Resources.OK, null);
                error.ShowDialog();
                return;
            }

            MsgBox msg = new MsgBox(Window.GetWindow(this), MsgBox.Type.Information,
                BrireTix.Properties.Resources.CSRGenerated + requestFile, BrireTix.Properties.Resources.OK);
            msg.ShowDialog();
            CallbackFunc(WizardStepPage.CSR, 0);
        }

        private bool IsType(CertificateTypes type)
        {
            // CertificateType is a string, so it must equal the enum name exactly, case included.
            return (m_certificate != null && m_certificate.CertificateType == type.ToString());
        }

        /// <summary>
        /// The certreq INF: subject CN=name, a 2048 bit RSA key, PKCS10, the DNS names as subject alternative names
        /// </summary>
        private static string RequestInf(string name, List<string> dnsNames)
        {
            string inf = "[Version]\r\nSignature=\"$Windows NT$\"\r\n\r\n" +
                "[NewRequest]\r\nSubject = \"CN=" + name + "\"\r\nKeyLength = 2048\r\nRequestType = PKCS10\r\n";

            if (dnsNames.Count > 0)
            {
                inf += "\r\n[Extensions]\r\n2.5.29.17 = \"{text}\"\r\n";
                foreach (string dnsName in dnsNames)
                {
                    inf += "_continue_ = \"dns=" + dnsName + "&\"\r\n";
                }
            }
            return inf;
        }
    }
}
