/*
 * Groups PCB layers into categories, and None is zero and so the default value.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PcbLayerCategory
{
    None,
    Signal,
    InternalPlanes,
    Silkscreen,
    Mask,
    Mechanical,
    Other
}
