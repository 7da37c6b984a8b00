/*
 * Holds one fixed choice in a via-type list: the via structure type, its display name and the
 * owning view model. All three values are set at construction and cannot change afterwards.
 */
using RT_PCB;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaTypesAndFeatures;

internal class ViaTypeItemViewModel : NotifyPropertyChangedBase
{
    public ViaTypeItemViewModel(TViaStructureType viaStructureType, string name, ViaTypesAndFeaturesViewModel owner)
    {
        ViaStructureType = viaStructureType;
        Name = name;
        Owner = owner;
    }

    public TViaStructureType ViaStructureType { get; }

    public string Name { get; }

    public ViaTypesAndFeaturesViewModel Owner { get; }
}
