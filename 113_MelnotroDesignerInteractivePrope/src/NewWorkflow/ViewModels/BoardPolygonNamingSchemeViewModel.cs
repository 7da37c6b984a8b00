/*
 * Shows and edits a board's polygon naming template as a simple combo box. The four fixed template
 * items are static and shared, so selection and comparison work on the same instances. The
 * selection is derived from the first board on construction and on each Update. A new choice is
 * written to all selected boards through the shared update strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardPolygonNamingScheme;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardPolygonNamingSchemeViewModel
    : PropertyViewModelBase<PcbBoardDataObject>, ISimpleComboBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    private ISimpleComboBoxItemPropertyViewModel selectedItem;

    /// <summary>
    /// Each item pairs a template value with its display text. SetupSelectedItem requires the first
    /// board's template to be one of these four.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic =
        new List<ISimpleComboBoxItemPropertyViewModel>
        {
            new BoardPolygonNamingSchemeItemViewModel(RT_PCB.TPolygonNameTemplates.ePolygonName_NET_NAME_LXXPXXX,
                Resources.NetNameLXXPXXX),
            new BoardPolygonNamingSchemeItemViewModel(RT_PCB.TPolygonNameTemplates.ePolygonName_LXX_NET_NAME_PXXX,
                Resources.LXXNetNamePXXX),
            new BoardPolygonNamingSchemeItemViewModel(
                RT_PCB.TPolygonNameTemplates.ePolygonName_NET_NAME_LAYER_NAME_PXXX, Resources.NetNameLayerNamePXXX),
            new BoardPolygonNamingSchemeItemViewModel(
                RT_PCB.TPolygonNameTemplates.ePolygonName_LAYER_NAME_NET_NAME_PXXX, Resources.LayerNameNetNamePXXX)
        };

    public BoardPolygonNamingSchemeViewModel(IReadOnlyList<PcbBoardDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        // Only the update strategy is kept from the shared data; it performs the write to the
        // boards.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;

        SetupSelectedItem();
    }

    public override void Update()
    {
        SetupSelectedItem();
        // An empty name refreshes all bindings, including SelectedItem after it is re-matched.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
    }

    public override string PropAutomationId => "BoardPolygonNamingScheme";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

    public string Name => Resources.PolygonNamingScheme;

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    public ISimpleComboBoxItemPropertyViewModel SelectedItem
    {
        get => selectedItem;
        set
        {
            // The items are shared static instances, so reference equality detects reselecting the
            // same item. Null is ignored, which keeps one item selected at all times.
            if (value is null || value == selectedItem)
            {
                return;
            }

            // The field is updated before the write. The same template goes to every board in
            // DataObjectsUnchecked, and PropertyId and the property name are passed along to the
            // strategy.
            this.selectedItem = value;
            var newPolygonNameTemplate = ((BoardPolygonNamingSchemeItemViewModel)value).PolygonName;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, board =>
            {
                board.PolygonNameTemplate = newPolygonNameTemplate;
            }, PropertyId, nameof(PcbBoardDataObject.PolygonNameTemplate), true);

            OnPropertyChanged(nameof(SelectedItem));
            InvokeNotifyDependentProperties();
        }
    }
    /// <summary>
    /// True because SetupSelectedItem either finds a match or throws, and the setter never stores
    /// null.
    /// </summary>
    public bool SelectedItemIsDefined => true;

    private void SetupSelectedItem()
    {
        // First, not FirstOrDefault: a template outside the four items throws
        // InvalidOperationException here. Only the first board is consulted, even when several are
        // selected.
        selectedItem = Items.Cast<BoardPolygonNamingSchemeItemViewModel>().First(item =>
            item.PolygonName == FirstObjectUnchecked.PolygonNameTemplate);
    }
}
