/*
 * Loads firmware, vendor and certificate catalogs from one XML file under the process's current
 * directory into three observable collections, which are exposed as get-only properties.
 * InitEngine runs the three parsers in a fixed order against that same file. Each parser appends
 * to its own collection and never clears it, so a second InitEngine call adds every entry again.
 * Each parser catches any exception, traces it and returns false. Entries added before the failure
 * stay in the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace RCFGEngine
{
    public class RCFGEngineMain
    {
        /// <summary>
        /// Filled only by ParseFWList. The instance is never reassigned, so anything holding FWList
        /// sees later additions.
        /// </summary>
        private ObservableCollection<FWinfo> m_FWList = new ObservableCollection<FWinfo>();
        private ObservableCollection<Vendor> m_vendorList = new ObservableCollection<Vendor>();
        private ObservableCollection<Certificate> m_CertificateList = new ObservableCollection<Certificate>();

        // Provides access to base path for all RCFG
        private static string BasePath
        {
            get
            {
                // Follows the process's current directory at the moment of the call, so a later
                // change to CurrentDirectory moves where the resources are looked for.
                return Environment.CurrentDirectory;
            }
        }

        public ObservableCollection<FWinfo> FWList
        {
            get { return  m_FWList; }
        }

        public ObservableCollection<Vendor> VendorList
        {
            get { return m_vendorList; }
        }

        public ObservableCollection<Certificate> CertificateList
        {
            get { return m_CertificateList; }
        }

        private MSCertAuthority m_MSCertAuth = new MSCertAuthority();
        public MSCertAuthority MSCertAuth
        {
            get { return m_MSCertAuth; }
            set { m_MSCertAuth = value; }
        }


        private bool ParseFWList(string fileName)
        {
            XmlNodeList FWdata;
            XmlDocument docFwList = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            docFwList.XmlResolver = null;
            
            try 
            {
                docFwList.Load(fileName);
                // Matches FWdata elements at any depth, in document order.
                FWdata = docFwList.GetElementsByTagName("FWdata");

                foreach(XmlNode node in FWdata)
                {
                    FWinfo fwInfo = new FWinfo();
                    XmlAttributeCollection propertyAttribs = node.Attributes;
                    
                    // A node missing either attribute is skipped without a trace. ZTC is true only
                    // when the value compares equal to "yes", so "Yes" or "true" give false.
                    if (propertyAttribs["Version"] != null && propertyAttribs["ZTC"] != null)
                    {
                        fwInfo.version = propertyAttribs["Version"].Value;
                        fwInfo.ZTC = (propertyAttribs["ZTC"].Value.CompareTo("yes") == 0);

                        // A matched FWdata with no CERTdata child leaves CertNode null. That
                        // throws on the next line and ends the whole parse with false. A missing
                        // attribute below, or a non-integer number such as "1.5" passed to
                        // int.Parse, does the same.
                        XmlNode CertNode = node.SelectSingleNode("CERTdata");
                        FWCertData FWCertData = new FWCertData();

                        propertyAttribs = CertNode.Attributes;
                        FWCertData.HighNumber = int.Parse(propertyAttribs["HighNumber"].Value);
                        FWCertData.LowNumber = int.Parse(propertyAttribs["LowNumber"].Value);
                        FWCertData.setCerts(propertyAttribs["Certs"].Value);
                        FWCertData.setSecondDomain(propertyAttribs["SecondDomain"].Value);
                        FWCertData.setRootCA(propertyAttribs["RootCA"].Value);
                        FWCertData.setOneTouch(propertyAttribs["OneTouch"].Value);

                        fwInfo.CertData = FWCertData;

                        m_FWList.Add(fwInfo);
                    }
                }

                // Also true when the file has no FWdata elements, or when every one was skipped.
                return true;
            }
            catch(Exception ex)
            {
                RCFGdebug.Trace("Unable to read the firmware list from " + fileName + ": " + ex.Message);
            }

            return false;
        }

        private bool ParseVendorList(string fileName)
        {
            XmlNodeList nodeList;
            XmlDocument docVendorList = new XmlDocument();
            docVendorList.XmlResolver = null;


            try 
            {
                docVendorList.Load(fileName);
                nodeList = docVendorList.GetElementsByTagName("Vendor");
                
                foreach(XmlNode node in nodeList)
                {
                    Vendor newVendor = new Vendor();
                    XmlAttributeCollection propertyAttribs = node.Attributes;
                    
                    // All four attributes are required. A Vendor element lacking any of them is
                    // skipped, along with its Cert children.
                    if (propertyAttribs["Name"] != null &&
                        propertyAttribs["License"] != null &&
                        propertyAttribs["GeoSupport"] != null &&
                        propertyAttribs["vPRO"] != null)
                    {
                        newVendor.VendorName = propertyAttribs["Name"].Value;
                        newVendor.License = propertyAttribs["License"].Value;
                        newVendor.GeoSupport = propertyAttribs["GeoSupport"].Value;
                        newVendor.VPROsupport = propertyAttribs["vPRO"].Value;

                        // Add Cert pricing
                        XmlNode CertNode = node.SelectSingleNode("Cert");
                        // Walks the Cert children in order. Example: children A, B, C give A, then
                        // B (the first following sibling of A), then C, then null. A price such as
                        // "12.50" makes int.Parse throw, so the vendor list parse returns false.
                        while (CertNode != null)
                        {
                            CertInfo newCert = new CertInfo();

                            // Reusing propertyAttribs is fine here because the vendor's own
                            // attributes have already been read.
                            propertyAttribs = CertNode.Attributes;
                            newCert.Name = propertyAttribs["name"].Value;
                            newCert.Price = int.Parse(propertyAttribs["price"].Value);
                            newCert.Detail = propertyAttribs["detail"].Value;

                            newVendor.AddCertificate(newCert);

                            CertNode = CertNode.SelectSingleNode("following-sibling::Cert");
                        }
                        m_vendorList.Add(newVendor);
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                RCFGdebug.Trace("Unable to read the vendor list from " + fileName + ": " + ex.Message);
            }

            return false;
        }

        private bool ParseCertificateList(string fileName)
        {
            XmlNodeList CertificateList;
            XmlDocument docCertList = new XmlDocument();
            docCertList.XmlResolver = null;

            try
            {
                docCertList.Load(fileName);
                CertificateList = docCertList.GetElementsByTagName("Certificate");

                // List Certificate Types
                foreach (XmlNode node in CertificateList)
                {
                    Certificate newCert = new Certificate();
                    XmlAttributeCollection propertyAttribs = node.Attributes;
                    
                    // Only Type is checked. A missing Name, Notes, InfoFile or Vendors child makes
                    // SelectSingleNode return null, and the resulting exception aborts the parse.
                    if (propertyAttribs["Type"] != null )
                    {
                        newCert.CertificateType = propertyAttribs["Type"].Value;

                        newCert.Name = node.SelectSingleNode("Name").InnerText;
                        newCert.Description = node.SelectSingleNode("Notes").InnerText;
                        newCert.InfoFile = node.SelectSingleNode("InfoFile").InnerText;

                        // Adds each Vendor child's text in document order. An empty Vendors
                        // element adds none.
                        foreach(XmlNode vendorNode in node.SelectSingleNode("Vendors").SelectNodes("Vendor"))
                        {
                            newCert.AddVendor(vendorNode.InnerText);
                        }

                        newCert.Display = true;

                        m_CertificateList.Add(newCert);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                RCFGdebug.Trace("Unable to read the certificate list from " + fileName + ": " + ex.Message);
            }

            return false;
        }

        public bool InitEngine()
        {
            // The && operator short-circuits, so a failed firmware parse prevents the vendor and
            // certificate parses from running at all. Each parser loads the same file
            // independently.
            return (ParseFWList(BasePath + "\\resources\\RCFG.xml") &&
                ParseVendorList(BasePath + "\\resources\\RCFG.xml") &&
                ParseCertificateList(BasePath + "\\resources\\RCFG.xml"));
        }
    }
}
