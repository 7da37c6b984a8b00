/*
 * Reads the editor's localized strings by key through one shared ResourceManager. Each property
 * looks its string up again on every access, in the current UI culture.
 */
using System.Resources;

namespace Melnotro.ConstraintsManager.UI.Properties
{
    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name; otherwise the lookups fail
        /// at run time.
        /// </summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("Melnotro.ConstraintsManager.UI.Properties.Resources", typeof(Resources).Assembly);

        internal static string AdvancedEditor_RuleMigration_Title => resourceManager.GetString("AdvancedEditor_RuleMigration_Title");

        internal static string AdvancedEditor_RuleMigration_Message => resourceManager.GetString("AdvancedEditor_RuleMigration_Message");
    }
}
