/*
 * Wraps a connection drawing object for the interactive properties model. ParentObject yields the
 * wrapped object only when it implements IConnectionDrawingObject, and null otherwise. The string
 * constructor passes its value straight to the base wrapper.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <inheritdoc />
/// <summary>
/// Represents a wrapper for a connection drawing object.
/// </summary>
public class SdConnectionWrapper : BaseExtrernalInterfaceWrapper, ISdConnection
{
    /// <inheritdoc />
    public SdConnectionWrapper(object containedObject)
        : base(containedObject)
    {
    }

    public SdConnectionWrapper(string emptyValue) : base(emptyValue)
    {
    }

    private IConnectionDrawingObject? ParentObject => WrappedObject as IConnectionDrawingObject;

    public void NotifyPropertiesChanged()
    {
    }
}
