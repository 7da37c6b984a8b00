/*
 * Lets the user pick a component kind for the selected PCB components from a fixed combo box list.
 * The current selection comes from the first component's kind when that kind counts as defined
 * across the selection, and it is recomputed in the constructor and on each Update. Choosing a
 * different item writes that kind to every selected component through the shared update strategy
 * and raises change notifications. The property is read-only while the shared data reports
 * IsLockPrimitive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentKind;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyDefinition.Markers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertyId("520c9ff8-8897-4665-8055-c2137354e4d9", "ComponentKind")]
internal class ComponentKindViewModel : PropertyViewModelBase<PcbComponentDataObject>,
    ISimpleComboBoxPropertyViewModel
{
    /// <summary>
    /// One static list of seven items is shared by every instance, so SelectedItem can be compared
    /// by reference against these same objects. The display texts are read from resources once,
    /// when the class is first initialized.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new List<ISimpleComboBoxItemPropertyViewModel>
    {
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_Standard, Resources.ComponentKindStandard),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_Mechanical, Resources.ComponentKindMechanical),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_Graphical, Resources.ComponentKindGraphical),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_NetTieBOM, Resources.ComponentKindNetTieBOM),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_NetTieNoBOM, Resources.ComponentKindNetTieNoBOM),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_StandardNoBOM, Resources.ComponentKindStandardNoBOM),
        new ComponentKindItemViewModel(TComponentKind.eComponentKind_Jumper, Resources.ComponentKindJumper)
    };

    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;
    
    private ISimpleComboBoxItemPropertyViewModel selectedItem;

    public ComponentKindViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        SetupSelectedItem();
    }

    public override void Update()
    {
        // The selection is rebuilt before the all-properties notification so bindings read the
        // refreshed item.
        SetupSelectedItem();
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    protected override bool IsReadOnlyOverride()
    {
        return this.propertiesSharedData.IsLockPrimitive;
    }

    public override string PropAutomationId => "ComponentKind";

    public override void ReleaseDataObjects()
    {
        this.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string Name => Resources.Type;
    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    public ISimpleComboBoxItemPropertyViewModel SelectedItem
    {
        get => this.selectedItem;
        set
        {
            // A null selection is ignored, so the combo box can show nothing for an undefined kind
            // without clearing the components, and reselecting the current item causes no write.
            if (value == null || value == selectedItem)
                return;

            this.selectedItem = value;
            // The cast only succeeds for ComponentKindItemViewModel, which is what Items holds.
            var newKind = ((ComponentKindItemViewModel)value).Kind;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component =>
            {
                component.ComponentKind = newKind;
            }, this.PropertyId, nameof(PcbComponentDataObject.ComponentKind));

            OnPropertyChanged(nameof(this.SelectedItem));
            OnPropertyChanged(nameof(this.SelectedItemIsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }

    public bool SelectedItemIsDefined => this.GetIsPropertyValueDefined(component => component.ComponentKind);

    private void SetupSelectedItem()
    {
        // When the kind is not defined for the selection the field is cleared, leaving the combo
        // box empty.
        if (!SelectedItemIsDefined)
        {
            this.selectedItem = null;
            return;
        }

        // First throws InvalidOperationException when the first component's kind matches none of
        // the seven items, so every kind a component can hold must appear in ItemsStatic.
        this.selectedItem = Items.Cast<ComponentKindItemViewModel>().First(component =>
            component.Kind == FirstObjectUnchecked.ComponentKind);
    }
}
