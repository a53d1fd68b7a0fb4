using System;
using System.IO;
using Xunit;

// The engine builds its paths on the current directory: no two tests may change it at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RCFGEngine.Tests
{
    /// <summary>
    /// A fresh current directory for one test. The engine joins Windows paths to it,
    /// so on Linux "Dir\resources\RCFG.xml" is one file beside Dir: both stay in Root.
    /// </summary>
    public sealed class WorkDirectory : IDisposable
    {
        /// <summary>
        /// Captured at construction so Dispose can restore it for later tests.
        /// </summary>
        private readonly string m_previous = Environment.CurrentDirectory;

        public WorkDirectory()
        {
            // A new GUID per test keeps tests from sharing files.
            Root = Path.Combine(Path.GetTempPath(), "rcfg-" + Guid.NewGuid().ToString("N"));
            Dir = Path.Combine(Root, "work");
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public string Root { get; }

        public string Dir { get; }

        /// <summary>The file that the engine opens as BasePath + windowsPath.</summary>
        public string EnginePath(string windowsPath)
        {
            // Plain concatenation as the engine does it: Dir + "\resources\RCFG.xml" is the file
            // "work\resources\RCFG.xml" in Root.
            return Dir + windowsPath;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_previous;
            // Deleting Root also removes those files beside Dir.
            Directory.Delete(Root, true);
        }
    }
}
