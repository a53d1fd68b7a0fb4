/*
 * Tests InitEngine on the RCFG.xml copied beside the test binaries. Copied to where the engine
 * reads it, the file must fill the certificate, vendor and firmware lists in file order. A missing
 * file, or a file with one part removed, must make InitEngine return false.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RCFGEngine.Tests
{
    public class RCFGEngineMainTests
    {
        /// <summary>
        /// EnginePath joins this to the work directory, as the engine joins it to BasePath.
        /// </summary>
        private const string DataFile = "\\resources\\RCFG.xml";

        private static string ShippedFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "RCFG.xml"); }
        }

        [Fact]
        public void InitEngine_FillsTheListsFromTheShippedFile()
        {
            using (WorkDirectory work = new WorkDirectory())
            {
                File.Copy(ShippedFile, work.EnginePath(DataFile));
                RCFGEngineMain engine = new RCFGEngineMain();

                Assert.True(engine.InitEngine());

                // RecmdationPage indexes the list: wildcard, multidomain, single domain, internal trust, external trust
                Assert.Equal(new[] { "WildCard", "UCC", "SingleSSL", "MultipleSSL", "SecondLevelSSL" },
                    engine.CertificateList.Select(c => c.CertificateType));
                Assert.All(engine.CertificateList, c => Assert.True(c.Display));
                Assert.Equal(new[] { "GoDaddy", "Comodo" }, engine.CertificateList[0].VendorList);

                // the Vendor elements inside Certificate elements are no vendors of their own
                Assert.Equal(new[] { "GoDaddy", "VeriSign", "VeriSignTrial", "Comodo" },
                    engine.VendorList.Select(v => v.VendorName));
                Vendor goDaddy = engine.VendorList[0];
                Assert.Equal("1 year", goDaddy.License);
                Assert.Equal("OU", goDaddy.VPROsupport);
                // GoDaddy's certificates in file order, with each price read as a number.
                Assert.Equal(new[] { 199, 149, 49 }, goDaddy.CertList.Select(c => c.Price));
                // Each vendor that a certificate names must also exist as a Vendor.
                Assert.All(engine.CertificateList.SelectMany(c => c.VendorList),
                    name => Assert.Contains(name, engine.VendorList.Select(v => v.VendorName)));

                Assert.Equal(new[] { "2.0", "2.1", "2.2", "2.5", "2.6", "3.0", "3.2", "4.0", "5.0" },
                    engine.FWList.Select(f => f.version));
                // Index 0 is version 2.0 and index 5 is 3.0, by the order asserted above.
                FWinfo fw20 = engine.FWList[0];
                Assert.False(fw20.ZTC);
                Assert.False(fw20.CertData.Certs);
                FWinfo fw30 = engine.FWList[5];
                Assert.True(fw30.ZTC);
                Assert.True(fw30.CertData.Certs && fw30.CertData.SecondDomain && fw30.CertData.RootCA && fw30.CertData.OneTouch);
                Assert.Equal(51, fw30.CertData.HighNumber);
                Assert.Equal(50, fw30.CertData.LowNumber);
            }
        }

        [Fact]
        public void InitEngine_FailsWithoutTheFile()
        {
            using (new WorkDirectory())
            {
                Assert.False(new RCFGEngineMain().InitEngine());
            }
        }

        /// <summary>
        /// Each row removes one part from the first element of that name: CERTdata from FWdata,
        /// price from Cert, or Vendors from Certificate.
        /// </summary>
        [Theory]
        [InlineData("FWdata", "CERTdata")]
        [InlineData("Cert", "price")]
        [InlineData("Certificate", "Vendors")]
        public void InitEngine_FailsWhenAPartIsMissing(string element, string part)
        {
            using (WorkDirectory work = new WorkDirectory())
            {
                XDocument doc = XDocument.Load(ShippedFile);
                XElement first = doc.Descendants(element).First();
                // The part may be an attribute or a child element, so whichever one exists is
                // removed.
                if (first.Attribute(part) != null)
                {
                    first.Attribute(part).Remove();
                }
                else
                {
                    first.Element(part).Remove();
                }
                // Because it is saved to the engine's path, the changed copy is what InitEngine
                // reads.
                doc.Save(work.EnginePath(DataFile));

                Assert.False(new RCFGEngineMain().InitEngine());
            }
        }
    }
}
