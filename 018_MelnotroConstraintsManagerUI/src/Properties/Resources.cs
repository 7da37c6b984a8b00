using System.Globalization;
using System.Resources;

namespace Melnotro.ConstraintsManager.UI.Properties
{
    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("Melnotro.ConstraintsManager.UI.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string AdvancedEditor_RuleMigration_Title => resourceManager.GetString("AdvancedEditor_RuleMigration_Title", Culture);

        internal static string AdvancedEditor_RuleMigration_Message => resourceManager.GetString("AdvancedEditor_RuleMigration_Message", Culture);
    }
}
