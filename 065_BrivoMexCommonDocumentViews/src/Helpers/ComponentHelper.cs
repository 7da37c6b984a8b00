using System;
using System.Globalization;
using System.Text.RegularExpressions;
using RT_Workspace;
using SCHInterfaces;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// Reaches the schematic object behind a design-model component.
    /// </summary>
    public static class ComponentHelper
    {
        public static bool IsOwnerDocumentLoaded(IComponent component)
        {
            return component?.DM_OwnerDocument()?.DM_DocumentIsLoaded() == true;
        }

        /// <summary>
        /// Loads the owning document when needed, as the schematic object exists only then; null
        /// without a project data model.
        /// </summary>
        public static ISchComponent GetSchComponent(IComponent component)
        {
            var owner = component?.DM_OwnerDocument();
            var dataModel = owner?.DM_Project()?.DM_DataModel();
            if (dataModel == null)
                return null;

            if (!owner.DM_DocumentIsLoaded())
                owner.DM_LoadDocument();

            dataModel.SupportsInterface(component.DM_SchHandle(), out var result);
            return result as ISchComponent;
        }

        /// <summary>
        /// A voltage or current source: its SIM implementation has the Spice prefix V or I.
        /// </summary>
        public static bool IsSource(IComponent component)
        {
            var prefix = component?.DM_CurrentImplementation("SIM")?.DM_GetStringParameterValue("Spice Prefix");
            return string.Equals(prefix, "V", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(prefix, "I", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The source's "Frequency" parameter, else the inverse of its "Period"; 0 when it has
        /// neither or they are not numbers.
        /// </summary>
        public static double GetSignalFrequency(IComponent component)
        {
            var implementation = component?.DM_CurrentImplementation("SIM");
            if (implementation == null)
            {
                return 0;
            }

            if (TryParseSpiceNumber(implementation.DM_GetStringParameterValue("Frequency"), out double frequency))
            {
                return frequency;
            }

            if (TryParseSpiceNumber(implementation.DM_GetStringParameterValue("Period"), out double period) && period > 0)
            {
                return 1 / period;
            }

            return 0;
        }

        private static readonly Regex SpiceNumber = new Regex(@"^\s*([-+]?(?:\d+\.?\d*|\.\d+)(?:e[-+]?\d+)?)(meg|mil|[tgkmunpf])?", RegexOptions.IgnoreCase);

        /// <summary>
        /// Reads a SPICE number such as "1k", "2.5meg" or "10u"; letters after the scale (units)
        /// are ignored.
        /// </summary>
        public static bool TryParseSpiceNumber(string text, out double value)
        {
            value = 0;
            var match = SpiceNumber.Match(text ?? string.Empty);
            if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }

            switch (match.Groups[2].Value.ToLowerInvariant())
            {
                case "t": value *= 1e12; break;
                case "g": value *= 1e9; break;
                case "meg": value *= 1e6; break;
                case "k": value *= 1e3; break;
                case "mil": value *= 25.4e-6; break;
                case "m": value *= 1e-3; break;
                case "u": value *= 1e-6; break;
                case "n": value *= 1e-9; break;
                case "p": value *= 1e-12; break;
                case "f": value *= 1e-15; break;
            }
            return true;
        }
    }
}
