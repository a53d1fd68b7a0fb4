/*
 * Installs a certificate response file on a background thread and reports a CertInstallReturnState
 * back to CertInstallPage. InstallCert loads the certificate and builds its chain. If the chain
 * shows errors other than missing revocation data, it installs the vendor's chain once and
 * rebuilds it. It then accepts the response with certreq and uses certutil to look for the
 * certificate's hash in the user's personal store. Each outcome is passed to the stored callback
 * through CertInstallPage.Instance.Dispatcher.Invoke, which runs that callback on the UI thread.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using RCFGEngine.src;
using RCFGEngine;

using System.Security.Cryptography.X509Certificates;

namespace BrireTix
{
    /// <summary>
    /// Holds the inputs for one install. All three fields are set in the constructor and only read
    /// by InstallCert.
    /// </summary>
    public class CertInstallWorker
    {
        #region Fields
        private InstallCallback   WorkerCallback;
        private string            Vendor;
        private string            CertFile;
        #endregion

        public CertInstallWorker(string InVendor, string InCertFile, InstallCallback workerCallback)
        {
            Vendor = InVendor;
            CertFile = InCertFile;
            WorkerCallback = workerCallback;
        }

        public void InstallCert()
        {
            // Starts as success and is changed only on failure paths, so the final report sends
            // this initial value when every step passes.
            CertInstallReturnState InstallReturnState = CertInstallReturnState.InstallSucess;

            try
            {
                X509Certificate2 x509EntCert = new X509Certificate2(CertFile);

                // The hash is read before installing, because the certutil store check after
                // certreq needs it.
                string CertHash = x509EntCert.GetCertHashString();

                // Try to build the chain and get any errors
                X509Chain testChain = new X509Chain();
                // The boolean that Build returns is not used; only the ChainStatus entries decide
                // what happens next.
                testChain.Build(x509EntCert);

                // check errors to see if certificates are already installed.
                foreach (X509ChainStatus chainStatus in testChain.ChainStatus) 
                {
                    // OfflineRevocation indicates that no revocation information exists, which is explainable
                    // with a privately rooted authority
                    if ((chainStatus.Status != X509ChainStatusFlags.NoError)
                         && (chainStatus.Status != X509ChainStatusFlags.OfflineRevocation)
                         && (chainStatus.Status != X509ChainStatusFlags.RevocationStatusUnknown))
                    {
                        // Any other status triggers one chain install for the vendor, and the
                        // rebuilt chain must then pass the same test. The break below leaves the
                        // outer loop, so the install happens at most once. For example,
                        // [PartialChain] leads to InstallCertificateChain; if the rebuild shows
                        // only RevocationStatusUnknown, the code goes on to certreq.
                        CertificateChain certChain = new CertificateChain();
                        RCFGdebug.Debug("Calling InstallCertificateChain.");
                        if (!certChain.InstallCertificateChain(Vendor))
                        {
                            RCFGdebug.Trace("An error was encountered while installing certificate chain.");
                            InstallReturnState = CertInstallReturnState.ChainError;
                            // Invoke blocks this thread until InstallFinish returns, including any
                            // message box it shows.
                            CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
                            return;
                        }

                        // Retest chain after installing
                        X509Chain postChainBuild = new X509Chain();
                        postChainBuild.Build(x509EntCert);
                        // Verify no errors
                        foreach (X509ChainStatus postchainStatus in postChainBuild.ChainStatus) 
                        {
                            // OfflineRevocation indicates that no revocation information exists, which is explainable
                            // with a privately rooted authority
                            if ((postchainStatus.Status != X509ChainStatusFlags.NoError)
                                && (postchainStatus.Status != X509ChainStatusFlags.OfflineRevocation)
                                && (postchainStatus.Status != X509ChainStatusFlags.RevocationStatusUnknown))
	                        {
                                RCFGdebug.Trace("An error was encountered while installing certificate chain.");
                                InstallReturnState = CertInstallReturnState.ChainError;
                                CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
                                return;
		                    }
                        }
                        break;
                    }
                }

                // replace cert
                string Arguments = "-q -accept \"" + CertFile + "\"";

                // LocalSystem account does not have a valid PATH to find certreq.exe, therefore need to locate it explicitly
                String PathName = System.Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\certreq.exe";

                // The path is wrapped in quotes so a file name with spaces reaches certreq as one
                // argument; -q -accept installs the response without prompts.
                ProcessController process = new ProcessController( PathName, Arguments, true );

                // On failure the process output is traced before InstallError is reported.
                if (!process.Run())
                {
                    RCFGdebug.Trace("An error was encountered while installing certificate response.");
                    RCFGdebug.Trace(process.Output);
                    InstallReturnState = CertInstallReturnState.InstallError;
                    CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
                    return;
                }

                // verify certificate installed
                Arguments = "-user -verifystore my " + CertHash;
                // LocalSystem account does not have a valid PATH to find certutil.exe, therefore need to locate it explicitly
                PathName = System.Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\certutil.exe";

                // -user -verifystore my looks in the current user's personal store. A failure here
                // reports VerifyError even though certreq has already succeeded.
                process = new ProcessController( PathName, Arguments, false );

                if (!process.Run())
                {
                    RCFGdebug.Trace("An error was encountered while verifying certificate install.");
                    InstallReturnState = CertInstallReturnState.VerifyError;
                    CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
                    return;
                }

                CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
            }
            catch (Exception ex)
            {
                // Any exception raised in the steps above, such as X509Certificate2 failing to
                // load the file, is reported as UnknownError.
                RCFGdebug.Trace("An unknown error was encountered while installing certificate.");
                RCFGdebug.Trace(ex.Message);
                InstallReturnState = CertInstallReturnState.UnknownError;
                CertInstallPage.Instance.Dispatcher.Invoke(DispatcherPriority.Normal, this.WorkerCallback, InstallReturnState);
                return;
            }
        }
    }
}
