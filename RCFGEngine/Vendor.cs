/*
 * Holds one vendor's terms, all kept as plain strings, and the certificates it sells.
 */
using System.Collections.ObjectModel;

namespace RCFGEngine
{
    /// <summary>
    /// A certificate vendor and the certificates it sells
    /// </summary>
    public class Vendor
    {
        /// <summary>
        /// Set once and never replaced, so CertList always returns the same collection; because it
        /// is observable, bound views see each AddCertificate.
        /// </summary>
        private ObservableCollection<CertInfo> m_certList = new ObservableCollection<CertInfo>();

        public string VendorName { get; set; }

        public string License { get; set; }

        public string GeoSupport { get; set; }

        public string VPROsupport { get; set; }

        public ObservableCollection<CertInfo> CertList
        {
            get { return m_certList; }
        }

        public void AddCertificate(CertInfo cert)
        {
            m_certList.Add(cert);
        }
    }
}
