namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The tab the advanced settings dialog opens on, in the order of its tabs.
    /// </summary>
    public enum AdvancedSettingsOpenMode
    {
        General,
        GlobalParameters,
        Sensitivity
    }
}
