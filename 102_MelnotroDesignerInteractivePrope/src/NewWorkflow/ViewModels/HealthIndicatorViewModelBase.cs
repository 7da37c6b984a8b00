/*
 * Backs a row that reports whether the checked, available vault items are on their latest
 * revision, and offers a command to update them. The constructor starts the vault check without
 * awaiting it, so IsLatestRevision stays true until LoadDataAsync finishes and raises a change.
 * Subclasses supply the update itself, and BeginUpdate and EndUpdate hold back Update's refresh
 * while a batch runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

/// <summary>
/// Base for the "Revision State" row: whether the checked vault items stand on their latest
/// revision, and the command that updates them to it.
/// </summary>
public abstract class HealthIndicatorViewModelBase : PropertyViewModelBase<IVaultSourceDataObject>
{
    protected readonly IVaultHelperService vaultHelperService;

    private int updateCount;

    /// <summary>
    /// Starts as true so the row offers no update before the check has answered.
    /// </summary>
    private bool isLatestRevision = true;

    private ICommand updateToLatestRevisionCommand;

    protected HealthIndicatorViewModelBase(IReadOnlyList<IVaultSourceDataObject> dataObjects,
        IPropertiesSharedData propertiesSharedData, IColorService colorService, IVaultHelperService vaultHelperService)
        : base(dataObjects)
    {
        PropertiesSharedData = propertiesSharedData;
        this.vaultHelperService = vaultHelperService;
        _ = LoadDataAsync();
    }

    protected IPropertiesSharedData PropertiesSharedData { get; }

    public virtual string PropertyNameString => "Revision State";

    public override string PropAutomationId => "HealthIndicator";

    /// <summary>
    /// Whether the row offers the update to the latest revision.
    /// </summary>
    public virtual bool ShowUpdate { get; set; }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjectsChecked.Where(dataObject => dataObject.IsAvailable);

    /// <summary>
    /// False once a checked item has a newer revision in its vault.
    /// </summary>
    public bool IsLatestRevision
    {
        get => isLatestRevision;
        private set
        {
            isLatestRevision = value;
            OnPropertyChanged(nameof(IsLatestRevision));
        }
    }

    public ICommand UpdateToLatestRevisionCommand =>
        updateToLatestRevisionCommand ??= new SimpleCommand(UpdateToLatestRevision, CanUpdateToLatestRevision);

    protected abstract void UpdateToLatestRevision();

    /// <summary>
    /// The command is enabled only while some item is behind its latest revision.
    /// </summary>
    protected virtual bool CanUpdateToLatestRevision() => !IsLatestRevision;

    /// <summary>
    /// The calls nest: two BeginUpdate calls need two EndUpdate calls before Update raises again.
    /// Any nonzero count, including a negative one, holds the refresh back.
    /// </summary>
    public void BeginUpdate() => updateCount++;

    public void EndUpdate() => updateCount--;

    /// <summary>
    /// Asks each checked item's vault for the item's latest revision.
    /// </summary>
    protected async Task LoadDataAsync()
    {
        var vaultItemService = new VaultItemService();
        var latest = true;
        // Items that lack a vault GUID or an item GUID are skipped, and the list is copied before
        // the first await.
        foreach (var itemRevision in ItemRevisions.Where(r => !string.IsNullOrEmpty(r.VaultGUID) && !string.IsNullOrEmpty(r.ItemGUID)).ToList())
        {
            var latestRevision = await vaultItemService.GetLatestRevisionByItemGuidAsync(itemRevision.VaultGUID, itemRevision.ItemGUID);
            // A revision the vault does not report counts as latest. GUIDs are compared ignoring
            // case, so "ab" and "AB" match. A single older item makes the whole row false.
            if (latestRevision != null && !string.Equals(latestRevision.GetGUID(), itemRevision.RevisionGUID, StringComparison.OrdinalIgnoreCase))
            {
                latest = false;
            }
        }

        IsLatestRevision = latest;
    }

    public override void Update()
    {
        if (updateCount == 0)
        {
            // An empty property name tells bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }
    }

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return PropertyNameString;
    }
}
