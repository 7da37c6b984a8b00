/*
 * Looks up the Git dialog strings in the embedded resource set by property name; a missing entry
 * yields null.
 */
using System.Resources;

namespace Melnotro.Vcs.Git.UI.Properties
{
    /// <summary>The strings of the Git dialogs.</summary>
    internal static class Resources
    {
        /// <summary>
        /// Created once and shared; it reads this assembly's resources under the given base name.
        /// </summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("Melnotro.Vcs.Git.UI.Properties.Resources", typeof(Resources).Assembly);

        internal static string Git_LicenseSubscriptionExpired => resourceManager.GetString(nameof(Git_LicenseSubscriptionExpired));
    }
}
