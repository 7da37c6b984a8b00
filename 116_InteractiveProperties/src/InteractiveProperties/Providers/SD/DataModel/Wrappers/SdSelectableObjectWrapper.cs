using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

/// <inheritdoc />
/// <summary>
/// Represents an interface for selectable drawing objects within the system design.
/// </summary>
public class SdSelectableObjectWrapper : BaseWrapper, ISdSelectableObject
{
    /// <inheritdoc />
    public SdSelectableObjectWrapper(object containedObject) : base(containedObject)
    {
    }

    /// <summary>
    /// Creates a wrapper with no object behind it, so Description is null and IsSelected is false.
    /// </summary>
    public SdSelectableObjectWrapper(string emptyValue) : base(emptyValue)
    {
    }

    protected ISelectableObject? ParentObject => WrappedObject as ISelectableObject;

    /// <summary>
    /// Only the two properties the panel reads back from the object are refreshed here.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
        this.NotifyPropertyChanged(nameof(this.Description));
        this.NotifyPropertyChanged(nameof(this.IsSelected));
    }

    /// <summary>
    /// Gets a string containing human-readable information about the object.
    /// </summary>
    public string? Description => this.ParentObject?.GetDescription();

    /// <summary>
    /// Gets or sets a value indicating whether the current object is selected.
    /// </summary>
    public bool IsSelected
    {
        get => this.ParentObject?.GetIsSelected() ?? false;
        set
        {
            // The change notification is raised even when no object is wrapped and the value was
            // dropped.
            this.ParentObject?.SetIsSelected(value);

            this.NotifyPropertyChanged(nameof(this.IsSelected));
        }
    }
}
