using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <summary>
/// This interface provides basic functionality for objects that have an address.
/// </summary>
public class SdAddressWrapper : BaseExtrernalInterfaceWrapper, ISdAddress
{
    /// <inheritdoc />
    public SdAddressWrapper(object containedObject) : base(containedObject)
    {
    }

    /// <summary>
    /// Creates a wrapper with no address behind it, so all three names read null.
    /// </summary>
    public SdAddressWrapper(string emptyValue) : base(emptyValue)
    {
    }

    protected IDrawingObjectAddress? ParentObject => WrappedObject as IDrawingObjectAddress;

    /// <summary>
    /// This raises nothing, because every property is read-only and comes straight from the object.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
    }

    /// <summary>
    /// The from name for any cable.
    /// </summary>
    public string? FromName => this.ParentObject?.GetFromName();

    /// <summary>
    /// The to name for any cable.
    /// </summary>
    public string? ToName => this.ParentObject?.GetToName();

    /// <summary>
    /// The net name for any cable.
    /// </summary>
    public string? NetName => this.ParentObject?.GetNetName();
}
