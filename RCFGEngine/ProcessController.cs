using System;
using System.Diagnostics;

namespace RCFGEngine
{
    /// <summary>
    /// Runs a program without a window and waits for it to end
    /// </summary>
    public class ProcessController
    {
        private string m_command;
        private string m_arguments;
        private bool m_keepOutput;
        /// <summary>
        /// Output stays "" when keepOutput is false or the program fails to start.
        /// </summary>
        private string m_output = "";

        /// <summary>
        /// keepOutput: keep the program's standard output in Output
        /// </summary>
        public ProcessController(string command, string arguments, bool keepOutput)
        {
            m_command = command;
            m_arguments = arguments;
            m_keepOutput = keepOutput;
        }

        public string Output
        {
            get { return m_output; }
        }

        /// <summary>
        /// true when the program exited with 0, false when it failed or could not start
        /// </summary>
        public bool Run()
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(m_command, m_arguments);
                // UseShellExecute must be false to redirect output and to have CreateNoWindow take
                // effect.
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.RedirectStandardOutput = m_keepOutput;

                using (Process process = Process.Start(startInfo))
                {
                    if (m_keepOutput)
                    {
                        // The output is read to its end before waiting, because waiting first can
                        // block forever once the child fills the pipe.
                        m_output = process.StandardOutput.ReadToEnd();
                    }
                    process.WaitForExit();
                    return (process.ExitCode == 0);
                }
            }
            catch (Exception e)
            {
                // A program that cannot start is logged and reported as false, just like a nonzero
                // exit.
                RCFGdebug.Debug("Error starting " + m_command + ": " + e.Message);
            }

            return false;
        }
    }
}
