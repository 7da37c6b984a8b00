using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <summary>
/// The font of a system-design primitive (text, designator, comment) as the panel edits it; the
/// host's font object stays behind it and is re-read by the views when they are told it changed.
/// </summary>
public class SdFontWrapper : BaseWrapper
{
    public SdFontWrapper(object font)
        : base(font)
    {
    }

    /// <summary>
    /// Tells the bound font editor to read the host font again, after the primitive changed it.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(WrappedObject));
    }
}
