using System;

namespace RCFGEngine
{
    /// <summary>
    /// A Microsoft enterprise certificate authority, reached through certutil.exe
    /// </summary>
    public class MSCertAuthority
    {
        private bool m_validated = false;

        private static string CertUtilCMD
        {
            get
            {
                // certutil is taken from the system folder, not from PATH.
                return Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\certutil.exe";
            }
        }

        /// <summary>
        /// An instance made this way is never validated.
        /// </summary>
        public MSCertAuthority()
        {
        }

        /// <summary>
        /// The CA "server\name" is validated when it answers certutil -ping
        /// </summary>
        public MSCertAuthority(string name, string server)
        {
            // The validation runs once, here; Validated never pings again.
            ProcessController ping = new ProcessController(CertUtilCMD, "-config \"" + server + "\\" + name + "\" -ping", false);
            m_validated = ping.Run();
        }

        public bool Validated
        {
            get { return m_validated; }
        }

        /// <summary>
        /// Hands back the first enterprise CA that certutil -dump lists by its Config entry "server\name"
        /// </summary>
        public static bool DetermineCA(ref string name, ref string server)
        {
            // If certutil exits nonzero, name and server are left unchanged.
            ProcessController dump = new ProcessController(CertUtilCMD, "-dump", true);
            if (!dump.Run())
            {
                return false;
            }

            // The first usable Config line wins. Example: Config: "srv\My CA" gives server "srv"
            // and name "My CA". Otherwise name and server stay untouched.
            foreach (string line in dump.Output.Split('\n'))
            {
                string entry = line.Trim();
                if (entry.StartsWith("Config:"))
                {
                    string config = entry.Substring("Config:".Length).Trim().Trim('"');
                    int separator = config.IndexOf('\\');
                    // A separator greater than 0 rejects an entry that starts with a backslash,
                    // because it has no server part.
                    if (separator > 0)
                    {
                        server = config.Substring(0, separator);
                        name = config.Substring(separator + 1);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Whether there is any enterprise CA to request from
        /// </summary>
        public static bool AnyCA()
        {
            string name = "";
            string server = "";
            return DetermineCA(ref name, ref server);
        }
    }
}
