/*
 * Backs an editable footprint list for one or more selected schematic components. GetItems reads
 * the list from the source, while GetMergedItems collects every source's footprints, drops
 * duplicates and groups the rest by name into group-edit rows. Add and edit run between
 * BeginUpdate and EndUpdate, apply the change on one source, copy it to the other sources, and
 * then reload the source and notify the view representation service. Models and Model hold a
 * one-element list of this view model and a selected entry, and both are reset by
 * ReloadFootprints.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

using InteractiveProperties.Providers.SCH.Views.Properties;

using DevExpress.Data.Extensions;

using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public class SchFootprintCollectionViewModel
    : BaseSchWrapperGroupEditCollectionViewModel<SchFootprintWrapperCollection, ISchFootprint>
{
    #region Constructors

    public SchFootprintCollectionViewModel(IFootprintsCollectionSource viewModel,
        IViewRepresentationService viewRepresentationService,
        IAnalyticsService analyticsService) : base(viewModel)
    {
        this.viewRepresentationService = viewRepresentationService;
        this.analyticsService = analyticsService;
        this.componentViewModel = viewModel;
        // GetMergedItems reuses this one collection, clearing and refilling it on each call
        // instead of replacing it, so it starts over the same data objects as the view model.
        this.groupFootprints = new SchFootprintWrapperCollection(ViewModel.DataObjects);
        this.Models = new ObservableCollectionEx<SchFootprintCollectionViewModel>();
    }

    #endregion
    #region Overrides Methods

    protected override SchFootprintWrapperCollection GetItems()
    {
        return this.componentViewModel.GetFootprints();
    }

    protected override SchFootprintWrapperCollection GetMergedItems()
    {
        // The clear and the refill run inside the collection's suppress-change-events block, which
        // is disposed when the method returns.
        using (this.groupFootprints.DeclareSuppressChangeEventsBlock())
        {
            this.groupFootprints.Clear();

            // The custom comparer counts a footprint once when name, library identifier and unique
            // id all match. For example, if components A and B both hold "SOIC8" with the same
            // library and id, that gives one entry. If the ids differ, that gives two entries,
            // which then land in one "SOIC8" group.
            HashSet<SchFootprintWrapper> allFootprints = new HashSet<SchFootprintWrapper>(this.footprintEqualityComparer);

            // Create a combined footprint enumeration
            this.componentViewModel.GetFootprintSources().ToList().ForEach(component =>
            {
                allFootprints.UnionWith(component.Footprints.OfType<SchFootprintWrapper>());
            });

            // The actual grouping of the footprints.
            // Here we group by the "Name" of the footprint
            allFootprints
                .GroupBy(footprint => footprint.Name, StringComparer.OrdinalIgnoreCase)
                .ToList()
                .ForEach(group =>
                {
                    // Grouping ignores case, so "soic8" and "SOIC8" become a single group-edit
                    // row.
                    this.groupFootprints.Add(
                        new SchFootprintWrapperGroupEdit(group, ViewModel.DataObjects, ViewModel, analyticsService));
                });
            return this.groupFootprints;
        }
    }

    /// <summary>
    /// Does nothing when there is no source. Otherwise it opens a group update on the first source,
    /// then a per-source update on each source, then the view model update. EndUpdate closes them
    /// in the reverse order for the sources.
    /// </summary>
    protected void BeginUpdate()
    {
        // GetFootprintSources is called again by the loop, so the sources are enumerated twice.
        IDataObject dataObject = this.componentViewModel?.GetFootprintSources()?.FirstOrDefault();
        if (dataObject == null)
        {
            return;
        }
        dataObject.BeginGroupUpdate();
        foreach (IDataObject component in this.componentViewModel.GetFootprintSources())
        {
            component.BeginUpdate();
        }
        this.ViewModel?.BeginUpdate();
    }

    /// <summary>
    /// Ends each source's update before closing the group update on the first source. The view
    /// model update is closed last.
    /// </summary>
    protected void EndUpdate()
    {
        IDataObject dataObject = this.componentViewModel?.GetFootprintSources()?.FirstOrDefault();
        if (dataObject == null)
        {
            return;
        }

        foreach (IDataObject component in this.componentViewModel.GetFootprintSources())
        {
            component.EndUpdate();
        }
        dataObject.EndGroupUpdate();
        this.ViewModel?.EndUpdate();
    }

    /// <summary>
    /// Sets Models to null and then to a fresh list holding only this view model, which raises two
    /// Models notifications. Model is saved before ClearItems and restored afterwards.
    /// </summary>
    public void ReloadFootprints()
    {
        SchFootprintCollectionViewModel model = this.Model;

        this.Models = null;
        this.Models = new ObservableCollectionEx<SchFootprintCollectionViewModel> { this };

        this.ClearItems();
        NotifyPropertiesChanged();

        this.Model = model;

        // If no footprint is flagged IsCurrent, this is null and CurrentItem is cleared.
        ISchFootprint currentFootprint = this.Items.FirstOrDefault(f => f.IsCurrent);

        if (CurrentItem != currentFootprint)
        {
            this.CurrentItem = currentFootprint;
        }

        OnPropertyChanged(nameof(IsCurrentItemDefined));
    }

    /// <summary>
    /// True when there are at most one data object or no view model, because null &gt; 1 is false.
    /// Otherwise a current item is required: with three objects and no current item, this gives
    /// false.
    /// </summary>
    public bool IsCurrentItemDefined => !(this.ViewModel?.DataObjects?.Count() > 1) || this.CurrentItem != null;

    public bool IsPlacing => this.ViewModel?.IsPlacing ?? false;
    /// <summary>
    /// The footprint is created on the first source and replicated to the others. It is then found
    /// again in Items by unique id and flagged current. The finally block always ends the updates,
    /// reloads the source and notifies the service, even when creation returned null.
    /// </summary>
    protected override object AddItem()
    {
        this.BeginUpdate();

        try
        {
            // You can't have an sch footprintWrapper empty  (unlike other properties in IP)
            ISch_Implementation newFootprint = this.componentViewModel.GetFootprintSources().FirstOrDefault()?.CreateNewFootprint();

            if (newFootprint != null)
            {
                // Make sure all selected components get the Footprint also
                foreach(IFootprintSource model in this.componentViewModel.GetFootprintSources().Where(d => d != this.componentViewModel.GetFootprintSources().FirstOrDefault()))
                {
                    // The first source is left out by comparing each source with a fresh
                    // FirstOrDefault call on every iteration.
                    model.ReplicateFootprint(newFootprint);
                }

                this.ClearItems();

                ISchFootprint newItem = this.GetNewItem(newFootprint);

                if (newItem != null)
                {
                    newItem.IsCurrent = true;

                    this.Model = this;

                    return newFootprint;
                }
            }

            return null;
        }
        finally
        {
            this.EndUpdate();
            this.componentViewModel.ReloadFootprints();
            this.viewRepresentationService.ViewModelDialogPresented(this.componentViewModel);
        }
    }

    /// <summary>
    /// When the first selected row's Item is this view model itself, the selection is replaced by
    /// one entry at index 0 holding CurrentItem, so the current footprint is deleted. Any other
    /// param is passed through unchanged.
    /// </summary>
    protected override void DeleteItem(object param)
    {
        this.ViewModel?.BeginUpdate();

        try
        {
            if (param is IEnumerable<SelectedGridItem> items)
            {
                if (items.FirstOrDefault()?.Item == this)
                {
                    List<SelectedGridItem> arguments = new List<SelectedGridItem>
                    {
                        new SelectedGridItem(0, this.CurrentItem)
                    };

                    base.DeleteItem(arguments);
                    return;
                }
            }
            base.DeleteItem(param);
        }
        finally
        {
            this.ViewModel?.EndUpdate();
        }
    }

    public string Name => Resources.FootprintText;

    /// <summary>
    /// The setter raises a change notification even when the value is unchanged.
    /// </summary>
    public ObservableCollectionEx<SchFootprintCollectionViewModel>? Models
    {
        get => this.models;
        set
        {
            this.models = value;
            OnPropertyChanged(nameof(Models));
        }
    }

    public SchFootprintCollectionViewModel Model
    {
        get => this.model;
        set
        {
            this.model = value;
            OnPropertyChanged(nameof(Model));
        }
    }

    #endregion
    #region Protected Methods

    /// <summary>
    /// Carries the grid selection into the footprint's IsCurrent flag. A null selection leaves all
    /// flags as they are.
    /// </summary>
    protected override void OnCurrentItemChanged()
    {
        if (this.CurrentItem != null && !this.CurrentItem.IsCurrent)
        {
            this.CurrentItem.IsCurrent = true;
        }
    }

    /// <summary>
    /// The edit target is the current item's first wrapper, or the item itself when it has no
    /// wrappers. After a successful edit on the source that holds it, the result is copied onto the
    /// matching footprint of every other source. A reload happens only on success, while the
    /// service is notified in every case.
    /// </summary>
    protected override void EditItem(object param)
    {
        if (!this.Items.Any())
        {
            return;
        }

        ISchFootprint srcFootprint = this.CurrentItem;
        ISchFootprint srcFootprintWrapper = srcFootprint?.Wrappers?.FirstOrDefault() ?? srcFootprint;
        ISchFootprint srcFootprintInstance = srcFootprintWrapper;

        if (srcFootprintInstance == null)
        {
            return;
        }

        bool isDialogResultOk = false;
        this.BeginUpdate();

        try
        {
            // If no source contains the instance, EditFootprint is not called and nothing is
            // copied.
            IFootprintSource firstDataObject =
                this.componentViewModel.GetFootprintSources().FirstOrDefault(o => o.Footprints.Contains(srcFootprintInstance));
            if (firstDataObject?.EditFootprint(srcFootprintInstance) ?? false)
            {
                isDialogResultOk = true;
                srcFootprintInstance.NotifyPropertiesChanged();

                if (srcFootprint.Wrappers != null)
                {
                    foreach (IFootprintSource component in this.componentViewModel.GetFootprintSources().Where(
                                 o => o != firstDataObject))
                    {
                        ISchFootprint footprintToReplicated = component.Footprints.FirstOrDefault(
                            fp => srcFootprint.Wrappers.Contains(fp));
                        // Sources that have no footprint among the wrappers, or whose match has a
                        // null UniqueId, are left unchanged.
                        if ((footprintToReplicated == null) || (footprintToReplicated.UniqueId == null))
                        {
                            continue;
                        }
                        
                        component.CopyFootprint(srcFootprintInstance, footprintToReplicated);
                        footprintToReplicated.NotifyPropertiesChanged();
                    }
                }
            }
        }
        finally
        {
            this.EndUpdate();
        }

        if (isDialogResultOk)
        {
            this.componentViewModel.ReloadFootprints();
            srcFootprintInstance.NotifyPropertiesChanged();
        }

        this.viewRepresentationService.ViewModelDialogPresented(this.componentViewModel);
    }

    protected override bool CanAddItem(object param)
    {
        // Adding needs an editable list and a source, and either generic mode must be available or
        // the sheet component must not be linked to the vault.
        return IsItemEditable && this.componentViewModel != null && (this.componentViewModel.IsGenericModeAvailable() || !this.componentViewModel.IsSheetComponentLinkedToVault());
    }

    protected override bool CanEditItem(object param)
        => IsItemEditable && this.CurrentItem != null && this.Items.Any();

    protected override bool CanDeleteItem(object param)
    {
        return IsItemEditable && (this.CurrentItem != null)
                              && this.Items.Any() && this.componentViewModel != null && (this.componentViewModel.IsGenericModeAvailable() || !this.componentViewModel.IsSheetComponentLinkedToVault());
    }

    protected override ISchFootprint GetNewItem(object itemParam)
    {
        // A parameter that is not an ISch_Implementation yields a null id, which matches items
        // whose UniqueId is null.
        string? uniqueId = (itemParam as ISch_Implementation)?.GetState_UniqueId();

        // Falls back to a group whose wrappers all carry the id. All returns true for an empty
        // Wrappers list, so such a group also matches.
        return this.Items.FirstOrDefault(i => i.UniqueId == uniqueId) // Found a footprint with same unique id
                                            ?? this.Items.FirstOrDefault(i => i.Wrappers?.All(w => w.UniqueId == uniqueId) == true);
    }

    #endregion

    #region Data members
    private readonly IViewRepresentationService viewRepresentationService;
    private readonly IAnalyticsService analyticsService;
    private readonly IFootprintsCollectionSource componentViewModel;
    private readonly SchFootprintWrapperCollection groupFootprints;
    private ObservableCollectionEx<SchFootprintCollectionViewModel> models;
    private SchFootprintCollectionViewModel model;
    private readonly FootprintEqualityComparer footprintEqualityComparer = new FootprintEqualityComparer();
    #endregion

    #region Private Classes

    private class FootprintEqualityComparer : IEqualityComparer<SchFootprintWrapper>
    {
        #region Implemented Interfaces

        #region IEqualityComparer

        public bool Equals(SchFootprintWrapper x, SchFootprintWrapper y)
        {
            // Two footprints are equal only when name, library identifier and unique id are all
            // equal.
            return x?.Name == y?.Name && x?.LibraryIdentifier == y?.LibraryIdentifier && x.UniqueId == y.UniqueId;
        }

        public int GetHashCode(SchFootprintWrapper obj)
        {
            // XORs the three hashes, with null counted as 0, so items that are equal under Equals
            // hash alike.
            return (obj?.Name?.GetHashCode() ?? 0)
                    ^ (obj?.LibraryIdentifier?.GetHashCode() ?? 0)
                    ^ (obj?.UniqueId?.GetHashCode() ?? 0);
        }

        #endregion

        #endregion
    }
    #endregion
}
