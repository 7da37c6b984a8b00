using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <inheritdoc />
/// <summary>
/// Represents a wrapper for a connection net.
/// </summary>
public class SdConnectionNetWrapper : BaseExtrernalInterfaceWrapper, ISdConnectionNet
{
    /// <inheritdoc />
    public SdConnectionNetWrapper(object containedObject,
        SdConnectionNetGroupWrapper group) : base(containedObject) => this.Group = group;

    /// <inheritdoc />
    public SdConnectionNetWrapper(object containedObject) : base(containedObject)
    {
    }

    /// <summary>
    /// Creates a wrapper with no net behind it; the getters return null or 0 and the setters do
    /// nothing.
    /// </summary>
    public SdConnectionNetWrapper(string emptyValue) : base(emptyValue)
    {
    }

    /// <summary>
    /// Gets ConnectionNetGroupWrapper
    /// </summary>
    public SdConnectionNetGroupWrapper Group { get; }

    protected IDrawingObjectConnectionNet? ParentObject => WrappedObject as IDrawingObjectConnectionNet;

    /// <inheritdoc />
    public string? Designator
    {
        get => this.ParentObject?.GetDesignator();
        // These setters raise no change notification, so the panel is not told when Designator or
        // NetName change.
        set => this.ParentObject?.SetDesignator(value);
    }

    /// <summary>
    /// Name of the connection net.
    /// </summary>
    public string? NetName
    {
        get => this.ParentObject?.GetNetName();
        set => this.ParentObject?.SetNetName(value);
    }

    /// <summary>
    /// Returns connection net Id.
    /// </summary>
    public int PhysicalConnectionId => this.ParentObject?.GetPhysicalConnectionId() ?? 0;

    /// <summary>
    /// Gets a value indicating pin from name.
    /// </summary>
    public string? PinFromName => this.ParentObject?.GetPinFromName();

    /// <summary>
    /// Gets a value indicating net from name.
    /// </summary>
    public string? NetFromName => this.ParentObject?.GetNetFromName();

    /// <summary>
    /// Gets a value indicating pin to name.
    /// </summary>
    public string? PinToName => this.ParentObject?.GetPinToName();

    /// <summary>
    /// Gets a value indicating net to name.
    /// </summary>
    public string? NetToName => this.ParentObject?.GetNetToName();

    /// <summary>
    /// Gets or sets the pin of the current 'from' part.
    /// </summary>
    public KeyValuePair? PinFrom
    {
        // This is null when no net is wrapped or the net has no 'from' pin.
        get => (KeyValuePair?)this.ParentObject?.GetPinFrom();
        set
        {
            this.ParentObject?.SetPinFrom(value);
            NotifyPropertyChanged(nameof(this.PinFrom));
            // Choosing the 'from' pin changes which 'to' pins are free, so the PinsTo list is
            // refreshed as well.
            NotifyPropertyChanged(nameof(PinsTo));
        }
    }

    /// <summary>
    /// Gets or sets the pin of the current 'to' part.
    /// </summary>
    public KeyValuePair? PinTo
    {
        get => (KeyValuePair?)this.ParentObject?.GetPinTo();
        set
        {
            this.ParentObject?.SetPinTo(value);
            NotifyPropertyChanged(nameof(this.PinTo));
            // In the same way, choosing the 'to' pin refreshes the list of free 'from' pins.
            NotifyPropertyChanged(nameof(PinsFrom));
        }
    }

    /// <summary>
    /// Returns collection of free pins of current 'from' parts.
    /// </summary>
    public KeyValuePair[]? PinsFrom => this.ParentObject?.GetFromPins();

    /// <summary>
    /// Returns collection of free pins of current 'to' parts.
    /// </summary>
    public KeyValuePair[]? PinsTo => this.ParentObject?.GetToPins();

    /// <summary>
    /// This raises nothing; the pin setters notify the properties that depend on them.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
    }
}
