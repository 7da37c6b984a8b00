using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Core.Utils
{
    public static class HarnessTypeUtils
    {
        /// <summary>
        /// This method determines if the entry (Port or BasicEntry of HarnessEntry subtype) has a properly defined Harness Type.
        /// It allows to analyze if the BasicEntry is HarnessEntry, if requested.
        /// </summary>
        public static bool HasDefinedHarnessType(this PinBase pinBase, bool analyzeIfHarnessEntry)
        {
            // Entries are checked by their own harness type; any other pin is checked through its
            // owning Port.
            var basicEntry = pinBase as BasicEntry;
            if (basicEntry != null)
            {
                if (basicEntry.IsHarnessTypeDefined())
                {
                    // With analyzeIfHarnessEntry true, a harness entry counts only when it is a
                    // HarnessConnectorOutput, even though its type is defined.
                    if (analyzeIfHarnessEntry)
                    {
                        var harnessEntry = basicEntry as HarnessEntry;
                        if (harnessEntry != null)
                        {
                            return harnessEntry is HarnessConnectorOutput;
                        }
                    }
                    return true;
                }
                return false;
            }
            var port = pinBase.OwnerObject as Port;
            if (port != null)
            {
                return port.IsHarnessTypeDefined();
            }
            // Pins that are neither entries nor owned by a Port never have a harness type.
            return false;
        }
    }
}
