namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// Whether a config call writes the model into the config text or reads it back, from the
    /// document's own settings or from a profile.
    /// </summary>
    public enum ParamSaveLoadType
    {
        Save,
        Load,
        LoadProfile
    }
}
