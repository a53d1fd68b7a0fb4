using System.IO;
using System.Runtime.Versioning;
using Xunit;

namespace RCFGEngine.Tests
{
    public class MSCertAuthorityTests
    {
        // Answers as certutil.exe does for two enterprise CAs, of which only the first answers -ping.
        private const string CertUtil = "#!/bin/sh\n" +
            "case \"$1\" in\n" +
            "  -dump) printf 'Entry 0: (Local)\\r\\n  Name: \"Corp CA\"\\r\\n  Config: \"ca1.corp.example\\\\Corp CA\"\\r\\n" +
            "Entry 1:\\r\\n  Config: \"ca2.corp.example\\\\Other CA\"\\r\\n' ;;\n" +
            "  -config) [ \"$2\" = 'ca1.corp.example\\Corp CA' ] && [ \"$3\" = -ping ] ;;\n" +
            "  *) exit 1 ;;\n" +
            "esac\n";

        [Fact]
        [UnsupportedOSPlatform("windows")]
        public void DetermineCA_TakesTheFirstConfigThatCertutilLists()
        {
            using (WorkDirectory work = new WorkDirectory())
            {
                // The engine runs System folder + "\certutil.exe": on Linux, with no System folder,
                // that is a program named "\certutil.exe" that Process finds in the current directory.
                string certutil = Path.Combine(work.Dir, "\\certutil.exe");
                File.WriteAllText(certutil, CertUtil);
                File.SetUnixFileMode(certutil, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

                string name = "";
                string server = "";
                // "ca1.corp.example\Corp CA" splits at the backslash into server
                // "ca1.corp.example" and name "Corp CA".
                Assert.True(MSCertAuthority.DetermineCA(ref name, ref server));
                Assert.Equal("Corp CA", name);
                Assert.Equal("ca1.corp.example", server);
                Assert.True(MSCertAuthority.AnyCA());
                Assert.True(new MSCertAuthority(name, server).Validated);
                // The second CA is listed but fails -ping, so it is not validated.
                Assert.False(new MSCertAuthority("Other CA", "ca2.corp.example").Validated);
            }
        }

        [Fact]
        public void NoCertutil_MeansNoCA()
        {
            // Nothing named certutil.exe is in the fresh directory, so the call cannot run.
            using (new WorkDirectory())
            {
                Assert.False(MSCertAuthority.AnyCA());
                Assert.False(new MSCertAuthority("Corp CA", "ca1.corp.example").Validated);
            }
        }
    }
}
