namespace Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;

/// <summary>
/// Reads the host's internal options, where features still in preview are switched on.
/// </summary>
public static class InternalOptionsHelper
{
    /// <summary>
    /// True only when the host has the option and it is set; a feature the host doesn't name stays off.
    /// </summary>
    public static bool GetFeatureIsEnabled(string featureName)
    {
        var options = DXP.GlobalVars.Client?.GetInternalOptions();
        return options != null && options.OptionExists(featureName) && options.ReadBoolean(featureName);
    }
}
