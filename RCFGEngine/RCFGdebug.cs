using System;
using System.IO;

namespace RCFGEngine
{
    /// <summary>
    /// Writes the engine's log, RCFG.log in the base path
    /// </summary>
    public static class RCFGdebug
    {
        /// <summary>
        /// The lock keeps writes from threads of this process apart; it does nothing for other
        /// processes.
        /// </summary>
        private static readonly object m_lock = new object();

        private static string LogFile
        {
            get
            {
                // The log goes to the working directory, the same base RCFGEngineMain reads its
                // XML from.
                return Environment.CurrentDirectory + "\\RCFG.log";
            }
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void Trace(string message)
        {
            Write("TRACE", message);
        }

        private static void Write(string level, string message)
        {
            lock (m_lock)
            {
                try
                {
                    // The "s" format writes local time as yyyy-MM-ddTHH:mm:ss, without a zone.
                    File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + level + " " + message + Environment.NewLine);
                }
                catch (Exception) { } // a log that cannot be written does not stop the job
            }
        }
    }
}
