/*
 * Picks the side a via structure feature applies to, top, bottom or both, stored as a byte. Each
 * Display attribute stores the name of a Resources property, taken with nameof.
 */
using System.ComponentModel.DataAnnotations;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum ViaStructureFeatureSide : byte
{
    [Display(Name = nameof(Resources.Top))]
    ViaStructureFeatureSideTop,

    [Display(Name = nameof(Resources.Bottom))]
    ViaStructureFeatureSideBottom,

    [Display(Name = nameof(Resources.Both))]
    ViaStructureFeatureSideBoth
}
