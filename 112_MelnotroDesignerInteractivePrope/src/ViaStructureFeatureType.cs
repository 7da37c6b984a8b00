/*
 * Names the via structure feature types, stored as a byte: tenting, covering, plugging, filling
 * and capping. Each Display attribute holds the name of the matching Resources property through
 * nameof, so renaming that property changes the attribute text.
 */
using System.ComponentModel.DataAnnotations;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum ViaStructureFeatureType : byte
{
    [Display(Name = nameof(Resources.Tenting))]
    ViaStructureFeatureTypeTenting,

    [Display(Name = nameof(Resources.Covering))]
    ViaStructureFeatureTypeCovering,

    [Display(Name = nameof(Resources.Plugging))]
    ViaStructureFeatureTypePlugging,

    [Display(Name = nameof(Resources.Filling))]
    ViaStructureFeatureTypeFilling,

    [Display(Name = nameof(Resources.Capping))]
    ViaStructureFeatureTypeCapping
}
