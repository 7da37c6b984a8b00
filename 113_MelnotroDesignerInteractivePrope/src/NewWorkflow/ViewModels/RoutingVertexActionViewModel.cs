/*
 * Shows the vertex action of the sliding interactive process data objects as a combo box with a
 * fixed set of three choices. The selection is read from the first data object at construction and
 * on each Update. Picking a new item passes its action, with all data objects, to the update
 * strategy taken from the shared data, then raises change notifications. Editing is blocked while
 * the shared data reports a locked primitive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class RoutingVertexActionViewModel : PropertyViewModelBase<PcbSlidingInteractiveProcessDataObject>, ISimpleComboBoxWithShortcutPropertyViewModel
{
    public RoutingVertexActionViewModel(
        IReadOnlyList<PcbSlidingInteractiveProcessDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;

        SetupSelectedItem();
    }

    public override string PropAutomationId => "RoutingVertexAction";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    public override void Update()
    {
        SetupSelectedItem();
        // An empty property name signals that every property changed, so bindings re-read
        // SelectedItem after it was recomputed.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings() => 
        SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);

    public string Name => Resources.VertexAction;

    #region ISimpleComboBoxPropertyViewModel Items
     
    /// <summary>
    /// One static list is shared by all instances, so item identity is stable and SetupSelectedItem
    /// can match exactly one item per action.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new()
    {
        new RoutingVertexActionItemViewModel(TVertexAction.eVA_VertexDown, Resources.VertexAction_Deform),
        new RoutingVertexActionItemViewModel(TVertexAction.eVA_VertexMoveScale, Resources.TVertexAction_Scale),
        new RoutingVertexActionItemViewModel(TVertexAction.eVA_VertexMoveSmooth, Resources.TVertexAction_Smooth),
    };

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    #endregion

    public ISimpleComboBoxItemPropertyViewModel? SelectedItem
    {
        get => selectedItem;
        set
        {
            // Null, or the item already selected, is ignored, so a binding echoing the current
            // value triggers no update.
            if (value == null || value == selectedItem)
                return;

            selectedItem = value;
            
            var newValue = ((RoutingVertexActionItemViewModel)selectedItem).VertexAction;
            
            updateStrategy.ExecuteUpdate(
                DataObjectsUnchecked, 
                p => p.VertexAction = newValue, 
                PropertyId,
                nameof(PcbSlidingInteractiveProcessDataObject.VertexAction),
                true);

            OnPropertyChanged();

            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Always true, so SetupSelectedItem never takes its null branch.
    /// </summary>
    public bool SelectedItemIsDefined => true;

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    private void SetupSelectedItem()
    {
        if (!SelectedItemIsDefined)
        {
            selectedItem = null;
            return;
        }

        // Only the first data object is consulted. First throws if its action is none of the three
        // listed items.
        selectedItem = Items.First(i => ((RoutingVertexActionItemViewModel)i).VertexAction == FirstObjectUnchecked.VertexAction);
    }

    public string Shortcut => Resources.Shortcut_VertexAction;

    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;
    private ISimpleComboBoxItemPropertyViewModel? selectedItem;
}
