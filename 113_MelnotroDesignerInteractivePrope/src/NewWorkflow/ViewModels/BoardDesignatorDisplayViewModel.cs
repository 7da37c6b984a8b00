/*
 * Shows one board's designator display mode as a combo box with two choices. The constructor and
 * Update both pick the selected item by matching the board's current mode against a static
 * two-item list. Setting SelectedItem writes the chosen mode back to the board through the shared
 * update strategy, then raises change notifications. Exactly one board must be bound, because the
 * selection is read from the first object.
 */
#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardDesignatorDisplay;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

/// <summary>
/// The <see cref="IPropertyViewModelBase"/> for <see cref="PcbBoardDataObject"/> designator display.
/// </summary>
internal class BoardDesignatorDisplayViewModel : PropertyViewModelBase<PcbBoardDataObject>, ISimpleComboBoxPropertyViewModel
{
    /// <summary>
    /// Static, so every instance hands out the same item objects from Items. The reference check in
    /// the SelectedItem setter depends on this shared identity.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new ()
    {
        new BoardDesignatorDisplayItemViewModel(TDesignatorDisplayMode.ePhysicalDesignators, Resources.Physical),
        new BoardDesignatorDisplayItemViewModel(TDesignatorDisplayMode.eLogicalDesignators, Resources.Logical)
    };

    private ISimpleComboBoxItemPropertyViewModel selectedItem;
    private readonly IUpdateStrategy updateStrategy;

    public BoardDesignatorDisplayViewModel(IReadOnlyList<PcbBoardDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        // A document has only one designator mode, so zero boards or several boards are rejected
        // before SetupSelectedItem reads the first object.
        if (dataObjects.Count != 1)
        {
            throw new ArgumentException("documents cannot be multi-selected");
        }

        updateStrategy = propertiesSharedData.UpdateStrategy;
        SetupSelectedItem();
    }

    public override void Update()
    {
        // The selected item is rebuilt from the current board mode first; an empty name then
        // signals that all properties changed.
        SetupSelectedItem();
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    public override string PropAutomationId => "BoardDesignatorDisplay";
    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string Name => Resources.DesignatorDisplay;

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    public ISimpleComboBoxItemPropertyViewModel SelectedItem
    {
        get => selectedItem;

        set
        {
            // Null is ignored. Re-selecting the current item is also ignored, so no update is
            // issued when the same object is set again.
            if (value is null || ReferenceEquals(value, selectedItem))
            {
                return;
            }

            selectedItem = value;

            // The cast holds because every entry in Items is a
            // BoardDesignatorDisplayItemViewModel. The mode is read here so the lambda captures
            // only the value.
            var newDesignatorDisplayMode = ((BoardDesignatorDisplayItemViewModel)value).DesignatorDisplayMode;
            // The mode is assigned inside the update strategy, together with the property id and
            // data property name, rather than set on the board directly.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, board =>
            {
                board.DesignatorDisplayMode = newDesignatorDisplayMode;
            }, PropertyId, nameof(PcbBoardDataObject.DesignatorDisplayMode));

            OnPropertyChanged(nameof(SelectedItem));

            InvokeNotifyDependentProperties();
        }
    }

    public bool SelectedItemIsDefined => true;

    private void SetupSelectedItem()
    {
        // First throws InvalidOperationException if the board reports a mode that neither item
        // carries.
        selectedItem = Items.Cast<BoardDesignatorDisplayItemViewModel>().First(item => item.DesignatorDisplayMode == FirstObjectUnchecked.DesignatorDisplayMode);
    }
}
