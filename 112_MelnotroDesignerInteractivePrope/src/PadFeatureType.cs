/*
 * Names pad feature types, and None is zero, so a default value means no feature.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PadFeatureType
{
    None,
    Countersink,
    Counterbore
}
