/*
 * Keeps one SVNPreferences for the process, made on first use. Its SvnVersion is read once from
 * the host's VersionControl options, key SvnVersion in section SVN, with 1.9 passed as the default
 * and kept if no reader or no value comes back.
 */
using DXP;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>The Subversion options: the client library version, "1.7", "1.8" or "1.9", read from the host's options.</summary>
    public class SVNPreferences
    {
        private static SVNPreferences instance;

        public static SVNPreferences GetInstance()
        {
            if (instance == null)
            {
                instance = new SVNPreferences();
                var reader = IOptionsManagerHelper.GetOptionsReader(IClientHelper.GetOptionsManager(GlobalVars.Client), "VersionControl", string.Empty);
                instance.SvnVersion = reader?.ReadString("SVN", "SvnVersion", instance.SvnVersion) ?? instance.SvnVersion;
            }
            return instance;
        }

        public string SvnVersion { get; set; } = "1.9";
    }
}
