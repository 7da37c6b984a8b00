/*
 * Loads vault and revision details for a set of PCB components and exposes them as read-only
 * properties. LoadCore picks the first available revision that has a vault GUID and resolves its
 * vault, item and item revision through VaultItemService. It then fills the vault HRID, revision
 * HRID and revision status in that order, and the life cycle state only when the current user has
 * the lifecycle feature. Each early return leaves whatever was already assigned in place.
 * OnErrorWhileLoading overwrites the status text and clears the state and revision HRID.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

/// <summary>
/// Loads vault revision, revision status and life cycle states for PCB components.
/// </summary>
internal class PcbComponentDataLoader : RevisionsLoaderBase<PcbComponentDataObject>
{
    private readonly VaultItemService vaultItemService;
    private readonly IColorService colorService;

    public string VaultHrid { get; private set; }
    public string RevisionState { get; private set; }
    public string RevisionStatus { get; private set; }
    public string RevisionHrid { get; private set; }
    public Color RevisionStateColor { get; private set; }
    public bool IsDeleted { get; private set; }

    public PcbComponentDataLoader(PcbComponentDataObject[] components, VaultItemService vaultItemService, IColorService colorService)
        : base(components)
    {
        this.vaultItemService = vaultItemService;
        this.colorService = colorService;
    }

    protected override async Task LoadCore(CancellationToken cancellationToken)
    {
        if (!IsInVault || !IsVaultConnected) return;

        // First throws when no revision is both available and has a non-empty vault GUID, so the
        // rest of the method always works with a single chosen revision.
        var revision = EnumerateRevisions().First(c => c.IsAvailable && !string.IsNullOrEmpty(c.VaultGUID));
        var vault = vaultItemService.GetVaultByGuid(revision.VaultGUID);
        if (vault is null) return;

        VaultHrid = vault.GetHRID();
        // VaultHrid is set before this check, so it can be filled even when loading stops here.
        if (!VaultIsDefined || !DataIsDefined) return;

        var vaultGuid = revision.VaultGUID;
        var item = await vaultItemService.GetItemsByGUID(vaultGuid, revision.ItemGUID);

        // The token is checked after each await rather than passed into the service calls, so a
        // cancelled load only stops between steps.
        if (cancellationToken.IsCancellationRequested) return;

        var revisionGuid = revision.RevisionGUID;
        // Takes the revision from the fetched item when it has one. If the item is null, or does
        // not contain this revision GUID, it falls back to fetching the revision directly.
        var itemRevision = item?.GetItemRevisionByGUID(revisionGuid) ?? await vaultItemService.GetItemRevisionByGuidAsync(vaultGuid, revisionGuid);

        if (cancellationToken.IsCancellationRequested) return;
        if (itemRevision is null) return;

        RevisionHrid = itemRevision.GetHRID();
        var revisionStatus = await vaultItemService.GetItemRevisionStatusAsync(vaultGuid, itemRevision, item);

        if (cancellationToken.IsCancellationRequested) return;
        RevisionStatus = VaultItemRevisionStatusUtils.RevisionStatusToString(revisionStatus);

        // Let's check is this feature allowed to the current user
        var userInfo = EDP.Utils.GetDXPServerManager()?.GetUserInfo();
        // A missing server manager or user info counts as not allowed. In that case IsDeleted,
        // RevisionState and RevisionStateColor keep their defaults.
        var feature = userInfo?.FeatureAllowed("Melnotro_AFS_Lifecycle") ?? false;
        if (!feature) return;

        IsDeleted = !itemRevision.GetIsActive();

        if (!IsDeleted)
        {
            var lifeCycleState = vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID());
            if (lifeCycleState is not null)
            {
                RevisionState = lifeCycleState.GetHRID();
                // The life cycle text colour is parsed as hexadecimal, so "FF" gives 255, and a
                // non-hex string makes int.Parse throw. The integer is then converted from the PCB
                // colour form by the colour service.
                RevisionStateColor = colorService.PcbColorToColor(int.Parse(lifeCycleState.GetTextColor(), System.Globalization.NumberStyles.HexNumber));
            }
        }
        else
        {
            // An inactive revision skips the life cycle lookup and is shown with the localized
            // deleted label in red.
            RevisionState = Resources.Deleted;
            RevisionStateColor = Colors.Red;
        }
    }

    /// <summary>
    /// VaultHrid, IsDeleted and RevisionStateColor are not reset here, so they keep any values set
    /// before the failure.
    /// </summary>
    protected override void OnErrorWhileLoading(System.Exception ex)
    {
        RevisionStatus = Resources.Unavailable;
        RevisionState = string.Empty;
        RevisionHrid = string.Empty;
    }
}
