using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RCFGEngine.src;
using Xunit;

namespace RCFGEngine.Tests
{
    public class CertificateChainTests
    {
        [Fact]
        public void VerifyCertificate_ChecksTheFileAgainstTheHash()
        {
            using (WorkDirectory work = new WorkDirectory())
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=provisionserver.corp.example", key,
                    HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
                string certFile = Path.Combine(work.Dir, "root.cer");
                File.WriteAllBytes(certFile, cert.Export(X509ContentType.Cert));
                string noCert = Path.Combine(work.Dir, "no.cer");
                File.WriteAllText(noCert, "no certificate");

                Assert.True(CertificateChain.VerifyCertificate(certFile, cert.GetCertHashString()));
                Assert.False(CertificateChain.VerifyCertificate(certFile, "2796BAE63F1801E277261BA0D77770028F20EEE4"));
                Assert.False(CertificateChain.VerifyCertificate(noCert, cert.GetCertHashString()));
                Assert.False(CertificateChain.VerifyCertificate(Path.Combine(work.Dir, "missing.cer"), cert.GetCertHashString()));
            }
        }

        [Fact]
        public void InstallCertificateChain_RefusesAVendorWithoutRoots()
        {
            using (new WorkDirectory())
            {
                Assert.False(new CertificateChain().InstallCertificateChain("NoSuchVendor"));
            }
        }
    }
}
