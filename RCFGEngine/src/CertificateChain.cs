/*
 * Installs one vendor's root and intermediate certificates into the Windows certificate stores
 * using certutil, reading the files from the resources folder under the current directory. A table
 * pairs each file with its vendor, its target store and an expected SHA-1 thumbprint. For each
 * matching entry, the file is first checked against its thumbprint. certutil -verifystore is then
 * tried, and -addstore runs only when that returns false. The first failing step stops the run and
 * returns false.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Collections.ObjectModel;

using System.Diagnostics;

namespace RCFGEngine.src {
    public class CertificateChain {
        private struct CertificateRoots {
            public CertificateRootTypes Type;
            public string Vendor;
            public string Name;
            public string Hash;

            public CertificateRoots(CertificateRootTypes _Type, string _Vendor, string _Name, string _Hash) {
                this.Type = _Type;
                this.Vendor = _Vendor;
                this.Name = _Name;
                this.Hash = _Hash;
            }
        }

        /// <summary>
        /// The member names are passed verbatim through ToString() as the certutil store argument,
        /// so renaming them changes the command line.
        /// </summary>
        private enum CertificateRootTypes {
            root,
            ca
        }

        /// <summary>
        /// Built by a field initializer, so every CertificateChain instance gets its own copy of
        /// the table.
        /// </summary>
        private ObservableCollection<CertificateRoots> _SupportedChainList = InitList();

        private static ObservableCollection<CertificateRoots> InitList() {
            ObservableCollection<CertificateRoots> l = new ObservableCollection<CertificateRoots>();
            l.Add(new CertificateRoots(CertificateRootTypes.root, "GoDaddy", "gd-class2-root.cer", "2796BAE63F1801E277261BA0D77770028F20EEE4"));
            l.Add(new CertificateRoots(CertificateRootTypes.ca, "GoDaddy", "gd_intermediate.cer", "7C4656C3061F7F4C0D67B319A855F60EBC11FC44"));
            l.Add(new CertificateRoots(CertificateRootTypes.root, "VeriSign", "C3_PCA_G3v2.cer", "132D0D45534B6997CDB2D5C339E25576609B5CC6"));
            l.Add(new CertificateRoots(CertificateRootTypes.ca, "VeriSign", "verisign_int.cer", "188590E94878478E33B6194E59FBBB28FF0888D5"));
            l.Add(new CertificateRoots(CertificateRootTypes.ca, "VeriSign", "verisign_int2.cer", "D559A586669B08F46A30A133F8A9ED3D038E2EA8"));
            l.Add(new CertificateRoots(CertificateRootTypes.root, "VeriSignTrial", "verisign-trial.cer", "81A7B1CA5166D12DCB32CA0021C39E4954735665"));
            l.Add(new CertificateRoots(CertificateRootTypes.root, "VeriSignTrial", "verisign-trial-g2-root.cer", "5151B8638A4C1F155456ED37C91035CAD301B936"));
            l.Add(new CertificateRoots(CertificateRootTypes.ca, "VeriSignTrial", "verisign-trial-int.cer", "D0A5BB569ECEBEB3651400DEBF248BA4868C7BD8"));
            l.Add(new CertificateRoots(CertificateRootTypes.ca, "VeriSignTrial", "verisign-trial-g2-int.cer", "BED1D14E25A79436839E4BA7CD844896B70A7FB0"));
            l.Add(new CertificateRoots(CertificateRootTypes.root, "Comodo", "AAACertificateServices.cer", "D1EB23A46D17D68FD92564C2F1F1601764D8E349"));
            return l;
        }
        
        /// <summary>
        /// Vendor matching is exact and case-sensitive, so "verisign" finds no entries and returns
        /// false.
        /// </summary>
        public bool InstallCertificateChain(string Vendor) {
            bool ret = false;

            foreach (CertificateRoots CR in this._SupportedChainList) {
                if(CR.Vendor == Vendor) {
                    ret = true;
                    break;
                }
            }

            if (!ret) {
                RCFGdebug.Debug("Error no root certs found for " + Vendor);
                return false;
            }

            // Entries are handled in table order. For "VeriSignTrial" that means two roots, then
            // two intermediates. Certificates installed before a later failure stay installed.
            foreach (CertificateRoots CR in this._SupportedChainList) {
                if (CR.Vendor == Vendor) {
                    // For example, this gives <current
                    // dir>\resources\CertificateRoots\GoDaddy\gd-class2-root.cer.
                    string CertPath = System.IO.Directory.GetCurrentDirectory() + "\\resources\\CertificateRoots\\" + CR.Vendor + "\\" + CR.Name;

                    if (!CertificateChain.VerifyCertificate(CertPath, CR.Hash)) {
                        RCFGdebug.Debug("Error verifying hash for " + CertPath);
                        return false;
                    }

                    string CertUtilCMD = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\Certutil.exe";

                    // The thumbprint identifies the certificate in the store. A true result from
                    // Run skips installation for this entry.
                    string CertUtilArgs = "-verifystore " + CR.Type.ToString() + " " + CR.Hash;
                    ProcessController certUtil = new ProcessController(CertUtilCMD, CertUtilArgs, false);
                    ret = certUtil.Run();
                    if (!ret) {
                        // The path is quoted so that a current directory containing spaces stays
                        // one argument.
                        CertUtilArgs = "-addstore " + CR.Type.ToString() + 
                            " \"" + CertPath + "\"";

                        certUtil = new ProcessController(CertUtilCMD, CertUtilArgs, false);
                        ret = certUtil.Run();

                        if (!ret) {
                            RCFGdebug.Debug("Error returned by certutil installing" + CertUtilArgs);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The StreamReader only proves the file can be opened. If it cannot, the outer catch
        /// reports it and returns false. The certificate itself is loaded from the path by
        /// X509Certificate2.
        /// </summary>
        public static bool VerifyCertificate(string CertFile, string Hash) {
            try {
                bool ret = true;
                using (StreamReader SR = new StreamReader(CertFile)) {
                    try {
                        X509Certificate2 CERTTEMP = new X509Certificate2(CertFile);
                        // GetCertHashString yields the SHA-1 thumbprint as uppercase hex, and ==
                        // compares case-sensitively. The table's thumbprints must therefore stay
                        // uppercase, or every check fails.
                        if (CERTTEMP.GetCertHashString() == Hash) {
                            ret = true;
                        }
                        else {
                            RCFGdebug.Debug("Error " + CertFile + " hash does not match expected hash value");
                            ret = false;
                        }
                    }
                    catch (System.Security.Cryptography.CryptographicException) {
                        RCFGdebug.Debug("Error " + CertFile + " is not valid cert file");
                        ret = false;
                    }
                }
                return ret;
            }
            catch (Exception) {
                RCFGdebug.Debug("Error finding " + CertFile + " to install cert");
                return false;
            }
        }
    }
}
