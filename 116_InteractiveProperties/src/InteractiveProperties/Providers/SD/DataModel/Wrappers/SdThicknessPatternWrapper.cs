using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

/// <summary>
/// Represents a wrapper for a thickness pattern of the drawing document. Provides properties to manage the pattern's
/// attributes.
/// </summary>
public class SdThicknessPatternWrapper : BaseWrapper, ISdThicknessPattern
{
    /// <summary>
    /// Constructor with an object to wrap.
    /// </summary>
    public SdThicknessPatternWrapper(object wrappedObject) : base(wrappedObject)
    {
    }
    
    /// <summary>
    /// Creates a wrapper with no pattern behind it, so Id and ThicknessInMm read 0, IsSystem reads
    /// false, and Name and Thickness read null.
    /// </summary>
    public SdThicknessPatternWrapper(string emptyValue) : base(emptyValue)
    {
    }

    /// <summary>
    /// Gets the original thickness pattern object associated with this instance.
    /// </summary>
    protected IDrawingDocumentThicknessPattern? ParentObject => WrappedObject as IDrawingDocumentThicknessPattern;

    /// <summary>
    /// Gets the unique identifier for the thickness pattern.
    /// </summary>
    public int Id => this.ParentObject?.GetId() ?? 0;

    /// <summary>
    /// Gets a value indicating whether the thickness pattern is considered a system pattern.
    /// </summary>
    public bool IsSystem => this.ParentObject?.GetIsSystem() ?? false;

    /// <summary>
    /// The thickness of the pattern in millimetres.
    /// </summary>
    public double ThicknessInMm => this.ParentObject?.GetThicknessInMm() ?? 0;

    /// <summary>
    /// The display name of the thickness pattern.
    /// </summary>
    public string? Name
    {
        get => this.ParentObject?.GetName();
        set
        {
            // The new value goes to the pattern unchanged; whether it is accepted is up to the
            // pattern.
            this.ParentObject?.SetName(value);
            this.NotifyPropertyChanged(nameof(this.Name));
        }
    }

    /// <summary>
    /// The thickness value, which may include units or special formatting (such as exponential notation or decimals).
    /// </summary>
    public string? Thickness
    {
        get => this.ParentObject?.GetThickness();
        set
        {
            this.ParentObject?.SetThickness(value);
            this.NotifyPropertyChanged(nameof(this.Thickness));
        }
    }

    /// <summary>
    /// This raises nothing, because only Name and Thickness change through this wrapper, and their
    /// setters already notify.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
    }
}
