/*
 * Fills display properties with what the vault holds about one reuse block revision. The base
 * class is given the blocks' infos and supplies the guards, the revision enumeration and the load
 * itself. LoadCore picks the first available revision, looks up its vault, awaits the item
 * revision and copies the name, description, author, date, path and revision id. The state and its
 * colour follow only when the server grants the life cycle feature. Any early return leaves the
 * properties as they were, which is null on a fresh loader, and OnErrorWhileLoading overwrites
 * only the state and the revision id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Edp.Classes.Vault;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

/// <summary>
/// Loads what the vault holds about the reuse block revision that the selected components were
/// placed from: its name, description, author, date, revision and life cycle state.
/// </summary>
internal class PcbReuseBlockDataLoader : RevisionsLoaderBase<ReusableBlockInfo>
{
    private readonly VaultItemService vaultItemService;
    private readonly IColorService colorService;

    public PcbReuseBlockDataLoader(ReusableBlockInfo[] reuseBlocks, VaultItemService vaultItemService, IColorService colorService)
        : base(reuseBlocks)
    {
        this.vaultItemService = vaultItemService;
        this.colorService = colorService;
    }

    public string ReuseBlockName { get; private set; }
    public string Description { get; private set; }
    public string CreatedBy { get; private set; }
    public string LastModifiedDate { get; private set; }
    public string WorkspacePath { get; private set; }
    public string RevisionId { get; private set; }
    public string RevisionState { get; private set; }
    public Color RevisionStateColor { get; private set; }
    public bool IsDeleted { get; private set; }
    public bool IsLifecycleFeatureAvailable { get; private set; }

    protected override async Task LoadCore(CancellationToken cancellationToken)
    {
        // Nothing is read unless the base class reports the data as stored in a vault, the vault
        // as connected and the data as defined.
        if (!IsInVault || !IsVaultConnected || !DataIsDefined) return;

        var revision = EnumerateRevisions().First(r => r.IsAvailable);
        var vault = vaultItemService.GetVaultByGuid(revision.VaultGUID);
        // The vault is resolved before the awaited call, so a revision whose vault is unknown
        // costs no request and sets nothing.
        if (vault is null) return;

        var itemRevision = await vaultItemService.GetItemRevisionByGuidAsync(revision.VaultGUID, revision.RevisionGUID);
        // This is checked after the await, so a load cancelled in the meantime sets none of the
        // properties below, and neither does a revision the service can't find.
        if (cancellationToken.IsCancellationRequested || itemRevision is null) return;

        ReuseBlockName = itemRevision.GetName();
        Description = itemRevision.GetDescription();
        CreatedBy = itemRevision.GetCreatedByName();
        // The host gives the date as an OLE Automation day count whose fraction is the time of
        // day, so .5 is noon; it is shown in the user's culture.
        LastModifiedDate = DateTime.FromOADate(itemRevision.GetLastModifiedDate()).ToString(CultureInfo.CurrentCulture);
        // The vault's HRID and the item's HRID are joined with a slash: "A" and "B" give "A/B".
        WorkspacePath = vault.GetHRID() + "/" + itemRevision.GetItemHRID();
        RevisionId = itemRevision.GetRevisionId();

        // The life cycle state is shown only when the server grants the feature, as for components.
        var userInfo = EDP.Utils.GetDXPServerManager()?.GetUserInfo();
        // A missing server manager or user info counts as the feature not being granted.
        IsLifecycleFeatureAvailable = userInfo?.FeatureAllowed("Melnotro_AFS_Lifecycle") ?? false;
        if (!IsLifecycleFeatureAvailable) return;

        // An inactive revision is shown as deleted, in red, and its life cycle state is not looked
        // up.
        IsDeleted = !itemRevision.GetIsActive();
        if (IsDeleted)
        {
            RevisionState = Resources.Deleted;
            RevisionStateColor = Colors.Red;
            return;
        }

        var lifeCycleState = vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID());
        // An unknown state GUID leaves RevisionState and RevisionStateColor unset.
        if (lifeCycleState is not null)
        {
            RevisionState = lifeCycleState.GetHRID();
            // The text colour is hex digits with no prefix: "FF" parses to 255, and the colour
            // service then turns that into a WPF colour.
            RevisionStateColor = colorService.PcbColorToColor(int.Parse(lifeCycleState.GetTextColor(), NumberStyles.HexNumber));
        }
    }

    protected override void OnErrorWhileLoading(Exception ex)
    {
        RevisionState = Resources.Unavailable;
        RevisionId = string.Empty;
    }
}
