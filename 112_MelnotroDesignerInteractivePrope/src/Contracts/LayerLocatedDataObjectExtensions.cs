using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

/// <summary>
/// Pad custom-mask state of an object that sits on one layer.
/// </summary>
public static class LayerLocatedDataObjectExtensions
{
    /// <summary>
    /// True while the object is a primitive of a pad whose custom solder or paste mask is being
    /// edited; an object that wraps no board primitive, such as a routing process, never is.
    /// </summary>
    public static bool IsCustomMaskInEditMode(this ILayerLocatedDataObject dataObject)
    {
        return dataObject is IPcbPrimitiveDataObject primitive
            && PcbHelper.IsCustomMaskInEditMode(primitive.WrappedPcbObject, out _);
    }
}
