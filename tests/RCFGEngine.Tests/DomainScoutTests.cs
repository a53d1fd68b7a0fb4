/*
 * Checks DetectDhcpList on this machine's own adapters, whatever they report: a second call must
 * give the same answer, add nothing, and leave no duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace RCFGEngine.Tests
{
    public class DomainScoutTests
    {
        [Fact]
        public void DetectDhcpList_AddsEachDomainOnce()
        {
            List<string> domains = new List<string>();
            bool found = DomainScout.DetectDhcpList(domains);
            int count = domains.Count;

            Assert.Equal(found, DomainScout.DetectDhcpList(domains));
            Assert.Equal(found, count > 0);
            Assert.Equal(count, domains.Count);
            Assert.Equal(domains.Distinct(), domains);
        }
    }
}
