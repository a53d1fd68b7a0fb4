/*
 * Runs /bin/sh, so these tests need a Unix system.
 */
using Xunit;

namespace RCFGEngine.Tests
{
    public class ProcessControllerTests
    {
        [Fact]
        public void Run_AnswersByTheExitCode()
        {
            ProcessController kept = new ProcessController("/bin/sh", "-c \"echo accepted\"", true);
            Assert.True(kept.Run());
            // The newline that echo writes stays in the kept output.
            Assert.Equal("accepted\n", kept.Output);

            ProcessController failed = new ProcessController("/bin/sh", "-c \"exit 3\"", false);
            Assert.False(failed.Run());
        }

        [Fact]
        public void Run_FailsForAProgramThatDoesNotExist()
        {
            // Run logs the start failure, and the work directory keeps that RCFG.log out of the
            // test output folder.
            using (new WorkDirectory())
            {
                Assert.False(new ProcessController("/no/such/certreq.exe", "-new", true).Run());
            }
        }
    }
}
