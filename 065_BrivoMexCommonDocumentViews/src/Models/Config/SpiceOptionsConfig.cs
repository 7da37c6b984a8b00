/*
 * Saves or loads the integration method, the reference net and each simulator option. Each option
 * is stored under "Option_" plus its name, for example Option_RELTOL.
 */
using System;
using System.Globalization;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// Maps the simulator options and the integration method to and from the config text.
    /// </summary>
    public static class SpiceOptionsConfig
    {
        public static void SetOptions(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            // Stored as the enum name; unrecognised text loads as Trapezoidal.
            Utils.GetOrSetParam(ref config, "Option_Method", model.IntegrationMethod.ToString(),
                x => model.IntegrationMethod = Utils.GetEnumValueFromString(x, IntegrationMethodType.Trapezoidal, t => t.ToString()), saveLoadType);
            Utils.GetOrSetParam(ref config, "Option_SpiceRefNet", model.SpiceRefNetName, x => model.SpiceRefNetName = x, saveLoadType);
            foreach (var option in model.SpiceOptions)
            {
                var item = option;
                // Saved as invariant text. On load the value becomes a bool when the default is a
                // bool, as for NOOPITER, and stays a string otherwise.
                Utils.GetOrSetParam(ref config, "Option_" + item.Info.Name, Convert.ToString(item.Value, CultureInfo.InvariantCulture),
                    x => item.Value = item.Info.DefaultValue is bool ? (object)Utils.StringToBool(x) : x, saveLoadType);
            }
        }

        /// <summary>
        /// Whether the option has its default value; values compare as text.
        /// </summary>
        public static bool OptionIsDefault(SpiceOption option)
        {
            // For example "1E-12" matches a default of "1e-12", but "0.001" does not match "1e-3".
            return string.Equals(Convert.ToString(option.Value, CultureInfo.InvariantCulture),
                Convert.ToString(option.Info.DefaultValue, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
