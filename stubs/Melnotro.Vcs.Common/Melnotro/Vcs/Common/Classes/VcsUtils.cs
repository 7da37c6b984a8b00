// Stand-in for the host's Melnotro.Vcs.Common.Classes.VcsUtils: helpers of the version control providers.
using System;
using DXP;

namespace Melnotro.Vcs.Common.Classes
{
    public static class VcsUtils
    {
        public static bool SameText(string left, string right) => string.Equals(left, right, StringComparison.OrdinalIgnoreCase);

        /// <summary>The host's version control server, when it is loaded.</summary>
        public static bool GetVcsManager(ref IVcsManager manager)
        {
            manager = GlobalVars.Client?.GetServerModuleByName("VersionControl") as IVcsManager;
            return manager != null;
        }
    }
}
