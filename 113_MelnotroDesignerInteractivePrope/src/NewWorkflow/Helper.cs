/*
 * Checks whether a selection consists solely of PCB pad data objects that all share one pad mode.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class Helper
{
    public static bool GetIsOnlyPadsWithSameModeCondition(IEnumerable<IDataObject> dataObjects)
    {
        // Null marks that no pad has been seen yet; the first pad fixes the mode, and an empty
        // sequence falls through to true.
        TPadMode? padMode = null;
        foreach (IDataObject dataObject in dataObjects)
        {
            if (dataObject is not PcbPadDataObject padDataObject)
            {
                return false;
            }

            if (padMode is null)
            {
                padMode = padDataObject.Mode;
            }
            else if (padMode != padDataObject.Mode)
            {
                return false;
            }
        }

        return true;
    }
}
