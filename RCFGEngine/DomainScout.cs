using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace RCFGEngine
{
    /// <summary>
    /// Finds the DNS domains of the network this machine is on
    /// </summary>
    public static class DomainScout
    {
        /// <summary>
        /// Adds each DNS suffix that the network interfaces got to domainList, once.
        /// true when any was found.
        /// </summary>
        public static bool DetectDhcpList(List<string> domainList)
        {
            bool found = false;

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Every adapter is read, including those that are down.
                string suffix = adapter.GetIPProperties().DnsSuffix;
                if (!string.IsNullOrEmpty(suffix))
                {
                    found = true;
                    // Contains is case-sensitive, and entries already in domainList count as
                    // duplicates.
                    if (!domainList.Contains(suffix))
                    {
                        domainList.Add(suffix);
                    }
                }
            }

            // found is true even when every suffix was already in domainList.
            return found;
        }
    }
}
