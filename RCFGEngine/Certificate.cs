using System.Collections.ObjectModel;

namespace RCFGEngine
{
    /// <summary>
    /// A certificate type that the wizard can recommend, and the vendors that sell it
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// There is no setter; vendors are only added through AddVendor, and the collection
        /// notifies bindings of each addition.
        /// </summary>
        private ObservableCollection<string> m_vendorList = new ObservableCollection<string>();

        /// <summary>
        /// One of the CertificateTypes names
        /// </summary>
        public string CertificateType { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string InfoFile { get; set; }

        /// <summary>
        /// Whether the recommendation offers this certificate
        /// </summary>
        public bool Display { get; set; }

        public ObservableCollection<string> VendorList
        {
            get { return m_vendorList; }
        }

        /// <summary>
        /// Duplicates are kept; names are added in the order of the Vendor elements.
        /// </summary>
        public void AddVendor(string vendorName)
        {
            m_vendorList.Add(vendorName);
        }
    }
}
