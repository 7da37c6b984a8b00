/*
 * Reads the harness-source internal option once and caches it in a static nullable flag. A missing
 * option counts as false, and later calls return the cached value without reading the options
 * again.
 */
#nullable enable

using RT_ClientServerInterface;

namespace InteractiveProperties.Providers.SD.DataModel.Helpers;

public static class SystemDesignFeaturesHelper
{
    private static bool? harnessSourceEnabled;

    public static bool IsHarnessSourceEnabled()
    {
        if(harnessSourceEnabled != null)
            return (bool)harnessSourceEnabled;

        const string Key = "MBS.HarnessSource";

        var internalOptions = DXP.GlobalVars.Client.GetInternalOptions();

        if(internalOptions.OptionExists(Key))
        {
            harnessSourceEnabled = internalOptions.ReadBoolean(Key);
        }
        else
        {
            harnessSourceEnabled = false;
        }

        return (bool)harnessSourceEnabled;
    }
}
