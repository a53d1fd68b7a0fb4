/*
 * Tests CertificateChain, each in a fresh WorkDirectory: VerifyCertificate against a made-up
 * certificate, and InstallCertificateChain against a fake certutil script whose exit code the test
 * chooses.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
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
                // The self-signed certificate is valid from a day before now until a day after, so
                // it is within its validity period while the test runs.
                CertificateRequest request = new CertificateRequest("CN=provisionserver.corp.example", key,
                    HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
                string certFile = Path.Combine(work.Dir, "root.cer");
                File.WriteAllBytes(certFile, cert.Export(X509ContentType.Cert));
                string noCert = Path.Combine(work.Dir, "no.cer");
                File.WriteAllText(noCert, "no certificate");

                // Only the right hash on a real certificate file passes; a different hash, a text
                // file and a missing file each give false, not an exception.
                Assert.True(CertificateChain.VerifyCertificate(certFile, cert.GetCertHashString()));
                Assert.False(CertificateChain.VerifyCertificate(certFile, "2796BAE63F1801E277261BA0D77770028F20EEE4"));
                Assert.False(CertificateChain.VerifyCertificate(noCert, cert.GetCertHashString()));
                Assert.False(CertificateChain.VerifyCertificate(Path.Combine(work.Dir, "missing.cer"), cert.GetCertHashString()));
            }
        }

        /// <summary>
        /// Exit 0 from -addstore must give true and exit 1 false; the fake certutil is a shell
        /// script, so the test does not run on Windows.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        [UnsupportedOSPlatform("windows")]
        public void InstallCertificateChain_AddsTheShippedComodoRoot(int addstoreExit, bool installed)
        {
            using (WorkDirectory work = new WorkDirectory())
            {
                // The root goes where the engine reads it, BasePath plus the Windows path.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "AAACertificateServices.cer"),
                    work.EnginePath("\\resources\\CertificateRoots\\Comodo\\AAACertificateServices.cer"));

                // The engine runs System folder + "\Certutil.exe": the root is not yet in the store,
                // and -addstore gets the shipped file and answers as the test sets it.
                string certutil = Path.Combine(work.Dir, "\\Certutil.exe");
                File.WriteAllText(certutil, "#!/bin/sh\n" +
                    "[ \"$1\" = -addstore ] && [ \"$2\" = root ] && [ -f \"$3\" ] && exit " + addstoreExit + "\n" +
                    "exit 1\n");
                // Process can start the script only once it is executable.
                File.SetUnixFileMode(certutil, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

                Assert.Equal(installed, new CertificateChain().InstallCertificateChain("Comodo"));
            }
        }

        [Fact]
        public void InstallCertificateChain_RefusesAVendorWithoutRoots()
        {
            using (new WorkDirectory())
            {
                // No root file is copied, so the vendor has none to install.
                Assert.False(new CertificateChain().InstallCertificateChain("NoSuchVendor"));
            }
        }
    }
}
