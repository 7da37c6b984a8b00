/*
 * Reads the host client's internal option PCB.PasteMask.Percentage as a boolean, returning false
 * when the option does not exist.
 */
using DXP;

namespace Melnotro.ConstraintsManager.UI.Utils
{
    public class DXPHelper
    {
        public static bool IsPad_PasteMask_Percentage()
        {
            var internalOptionName = "PCB.PasteMask.Percentage";
            var options = GlobalVars.Client.GetInternalOptions();
            var optionValue = false;

            if (options.OptionExists(internalOptionName))
            {
                optionValue = options.ReadBoolean(internalOptionName);
            }

            return optionValue;
        }
    }
}
