using System;

namespace RCFGEngine
{
    /// <summary>
    /// The certificate data of a firmware version, from its CERTdata element
    /// </summary>
    public class FWCertData
    {
        private bool m_certs;
        private bool m_secondDomain;
        private bool m_rootCA;
        private bool m_oneTouch;

        public int HighNumber { get; set; }

        public int LowNumber { get; set; }

        public bool Certs
        {
            get { return m_certs; }
        }

        public bool SecondDomain
        {
            get { return m_secondDomain; }
        }

        public bool RootCA
        {
            get { return m_rootCA; }
        }

        public bool OneTouch
        {
            get { return m_oneTouch; }
        }

        public void setCerts(string value)
        {
            m_certs = IsYes(value);
        }

        public void setSecondDomain(string value)
        {
            m_secondDomain = IsYes(value);
        }

        public void setRootCA(string value)
        {
            m_rootCA = IsYes(value);
        }

        public void setOneTouch(string value)
        {
            m_oneTouch = IsYes(value);
        }

        // yes/no attributes are read as ParseFWList reads ZTC
        private static bool IsYes(string value)
        {
            return (value.CompareTo("yes") == 0 ? true : false);
        }
    }
}
