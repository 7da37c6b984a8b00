/*
 * Provides the health indicator for reuse blocks in schematic properties, with an action that
 * moves each reuse block in the base's item revisions to the latest revision of its vault item.
 * UpdateToLatestRevision groups those revisions by item and resolves the vault. It then calls
 * GetItemRevision for the newest revision and GetSnippetsItemRevisions for the SCH snippet
 * revision and the optional PCB snippet revision linked to it, and passes them to the data
 * object's update call. Each group runs between BeginUpdate and EndUpdate, and the panel is
 * reloaded after the last group. The action is offered only while the DesignReuse2.0 feature flag
 * is on.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces.DataHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    internal class ReuseBlockHealthIndicatorViewModel : HealthIndicatorViewModelBase
    {
        public ReuseBlockHealthIndicatorViewModel(IReadOnlyList<IReuseBlockVaultSourceDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData, IColorService colorService, IVaultHelperService vaultHelperService) : base(dataObjects, propertiesSharedData, colorService, vaultHelperService)
        {
        }

        public override string PropAutomationId => "HealthIndicator";

        /// <summary>
        /// The wait cursor is shown only while the groups are updated; it is disposed before the
        /// data is reloaded.
        /// </summary>
        protected override async void UpdateToLatestRevision()
        {
            // One service instance is shared by every vault lookup made in the loop.
            var vaultItemService = new VaultItemService();
            using (new WaitCursor())
            {
                // Revisions are grouped by item GUID, or by revision GUID when the item GUID is
                // missing, so each reused block item is updated once, however many checked
                // objects share it.
                var reuseBlockRevisions = ItemRevisions.Cast<IReuseBlockVaultSourceDataObject>().GroupBy(r => string.IsNullOrEmpty(r.ItemGUID) ? r.RevisionGUID : r.ItemGUID).ToList();
                foreach (var reuseBlockRevision in reuseBlockRevisions)
                {
                    // BeginUpdate is paired with EndUpdate in finally, so the update ends even
                    // when a group is skipped by continue or a vault call throws.
                    BeginUpdate();
                    try
                    {
                        // Only the first revision in a group supplies the vault, item and revision
                        // GUIDs; the other revisions in the group are not read.
                        var itemRev = reuseBlockRevision.FirstOrDefault();
                        if (itemRev is null)
                            continue;

                        // A group whose vault GUID doesn't resolve to a known vault is skipped
                        // with no message.
                        if (VaultUtils.TryGetVaultByGuid(itemRev.VaultGUID, out var vault, out var _))
                        {
                            var latestItemRevision = await GetItemRevision(itemRev.VaultGUID, itemRev.ItemGUID, itemRev.RevisionGUID, vaultItemService);
                            var latestItemRevisionGuid = latestItemRevision?.GetGUID();

                            // When no latest revision is found, its GUID is null and the group is
                            // skipped with no message.
                            if (latestItemRevisionGuid is not null)
                            {
                                var (schRevision, pcbRevision) = await GetSnippetsItemRevisions(
                                    itemRev.VaultGUID,
                                    latestItemRevisionGuid,
                                    vaultItemService);

                                // A latest revision with no SCH snippet link can't be updated and
                                // shows an error instead; a missing PCB snippet is allowed.
                                if (schRevision is not null)
                                {
                                    // The PCB fields become empty strings when the latest revision
                                    // links no PCB snippet.
                                    var updateData = new UpdateReuseBlockItemRevisionData
                                    {
                                        VaultGuid = itemRev.VaultGUID,
                                        VaultHrid = vault.GetHRID(),
                                        ItemGuid = itemRev.ItemGUID,
                                        RevisionGuid = latestItemRevisionGuid,
                                        RevisionHrid = latestItemRevision.GetHRID(),
                                        SchSnippetItemGuid = schRevision.GetItemGUID(),
                                        SchSnippetRevisionGuid = schRevision.GetGUID(),
                                        SchSnippetRevisionHrid = schRevision.GetHRID(),
                                        PcbSnippetItemGuid = pcbRevision?.GetItemGUID() ?? string.Empty,
                                        PcbSnippetRevisionGuid = pcbRevision?.GetGUID() ?? string.Empty,
                                        PcbSnippetRevisionHrid = pcbRevision?.GetHRID() ?? string.Empty,
                                    };
                                    // The count of checked data objects is passed along with the
                                    // data, and it is the same for every group.
                                    await itemRev.UpdateToVaultItemRevision(vaultHelperService, updateData, DataObjectsChecked.Count());

                                }
                                else
                                {
                                    DXP.Utils.ShowError("There are no SCH snippets in latest ReuseBlock", "");
                                }
                            }
                        }
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
            // Reloading after all groups lets the indicator show the new revisions; in Document
            // display mode the shared data is also told to refresh the properties.
            await LoadDataAsync();
            if (PropertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Document)
            {
                PropertiesSharedData.InvokeUpdateProperties();
            }
        }

        protected override bool CanUpdateToLatestRevision()
        {
            // Without the feature flag the action is disabled, whatever the base class would
            // decide.
            if (!InternalOptionsHelper.GetFeatureIsEnabled("System.DesignReuse2.0"))
                return false;

            return base.CanUpdateToLatestRevision();
        }

        private async Task<Rt_EDMS.IULB_ItemRevision> GetItemRevision(string vaultGuid, string itemGuid, string revisionGuid, VaultItemService vaultItemService)
        {
            if (string.IsNullOrEmpty(itemGuid))
                itemGuid = vaultHelperService?.GetItemRevisionByGuid(vaultGuid, revisionGuid)?.GetItemGUID() ?? string.Empty;
            return await vaultItemService.GetLatestRevisionByItemGuidAsync(vaultGuid, itemGuid);
        }
        /// <summary>
        /// Returns the SCH and PCB snippet revisions linked from a reuse block revision as a pair.
        /// It gives (null, null) when the links can't be read or no SCH link exists, and (sch,
        /// null) when only the PCB link is missing.
        /// </summary>
        private static async Task<(Rt_EDMS.IULB_ItemRevision?, Rt_EDMS.IULB_ItemRevision?)> GetSnippetsItemRevisions(string vaultGuid, string reuseBlockRevisionGuid, VaultItemService vaultItemService)
        {
            var itemRevisionLinksResult = await vaultItemService.GetItemRevisionLinksAsync(vaultGuid, reuseBlockRevisionGuid);
            if (itemRevisionLinksResult?.GetOutput() is null)
            {
                return (default, default);
            }

            // The SCH link is the first link whose link type GUID, or whose LinkSubTypeGUID
            // parameter, equals its fixed GUID, compared case-insensitively.
            var schRevisionLink = itemRevisionLinksResult.GetItemRevisionLinks().GetEnumerable().ToList().FirstOrDefault(itemRevisionLink =>
                string.Equals(itemRevisionLink.GetLinkTypeGUID(), "2A6EB4FA-9718-4A62-A5A4-F702D81C8B14", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(itemRevisionLink.GetParameterByName("LinkSubTypeGUID"), "A8173F12-90AC-4386-8F71-D0579B76094F", StringComparison.OrdinalIgnoreCase));
            if (schRevisionLink is null)
            {
                return (default, default);
            }
            // The PCB link is matched on link type GUID alone and is optional.
            var pcbRevisionLink = itemRevisionLinksResult.GetItemRevisionLinks().GetEnumerable().FirstOrDefault(itemRevisionLink =>
                string.Equals(itemRevisionLink.GetLinkTypeGUID(), "57D7FBBE-96F7-4680-9852-69FB64096B83", StringComparison.OrdinalIgnoreCase));
            var schItemRevision = await vaultItemService.GetItemRevisionByGuidAsync(vaultGuid, schRevisionLink.GetChildItemRevisionGUID());
            // The PCB revision is fetched only if its link was found.
            var pcbItemRevision = pcbRevisionLink is not null ? await vaultItemService.GetItemRevisionByGuidAsync(vaultGuid, pcbRevisionLink.GetChildItemRevisionGUID()) : null;
            return (schItemRevision, pcbItemRevision);
        }
    }
}
