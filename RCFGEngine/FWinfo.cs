namespace RCFGEngine
{
    /// <summary>
    /// One AMT firmware version as RCFG.xml describes it
    /// </summary>
    public class FWinfo
    {
        public string version { get; set; }

        /// <summary>
        /// True only when the ZTC attribute is exactly "yes".
        /// </summary>
        public bool ZTC { get; set; }

        public FWCertData CertData { get; set; }
    }
}
