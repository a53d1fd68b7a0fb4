namespace RCFGEngine
{
    /// <summary>
    /// The certificate data of a firmware version, from its CERTdata element
    /// </summary>
    public class FWCertData
    {
        public int HighNumber { get; set; }

        public int LowNumber { get; set; }

        /// <summary>
        /// These flags are set only through the set methods below.
        /// </summary>
        public bool Certs { get; private set; }

        public bool SecondDomain { get; private set; }

        public bool RootCA { get; private set; }

        public bool OneTouch { get; private set; }

        public void setCerts(string value)
        {
            Certs = IsYes(value);
        }

        public void setSecondDomain(string value)
        {
            SecondDomain = IsYes(value);
        }

        public void setRootCA(string value)
        {
            RootCA = IsYes(value);
        }

        public void setOneTouch(string value)
        {
            OneTouch = IsYes(value);
        }

        // yes/no attributes are read as ParseFWList reads ZTC
        private static bool IsYes(string value)
        {
            // Only the exact, lower-case "yes" is true. A null value throws, which makes
            // ParseFWList return false.
            return (value.CompareTo("yes") == 0);
        }
    }
}
