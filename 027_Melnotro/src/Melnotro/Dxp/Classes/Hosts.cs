using System;
using System.Linq;

namespace Melnotro.Dxp.Classes
{
    /// <summary>
    /// This class contains collections of hosts for the checks performed in the module.
    /// </summary>
    public static class Hosts
    {
        private static readonly string[] a365Hosts = new[] { ".designvendor.example", ".ciiva.com", ".octopart.com" };

        public static bool IsA365Host(string hostToCheck)
        {
            // Matches by domain suffix ignoring case; a null host throws.
            return a365Hosts.Any(host => hostToCheck.EndsWith(host, StringComparison.OrdinalIgnoreCase));
        }
    }
}
