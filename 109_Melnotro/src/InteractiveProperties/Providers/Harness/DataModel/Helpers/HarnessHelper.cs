/*
 * Gives static access to harness utilities through the workspace in GlobalVars.EDPWorkspace, which
 * is read once when the class is first used.
 */
using EDP;
using RT_Workspace;
using RT_SchDataModel;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.DataModel.Helpers;

public static class HarnessHelper
{
    private static readonly IWorkspace Workspace = GlobalVars.EDPWorkspace;

    public static IHarnessUtils GetHarnessUtils()
    {
        // Returns null when there is no workspace or the result is not an IHarnessUtils.
        return Workspace?.DM_GetHarnessCoreAccess().GetHarnessUtils() as IHarnessUtils;
    }

    public static IHarnessDataModelUtils GetHarnessDataModelUtils()
    {
        return GetHarnessUtils().DataModelUtils();
    }
}
