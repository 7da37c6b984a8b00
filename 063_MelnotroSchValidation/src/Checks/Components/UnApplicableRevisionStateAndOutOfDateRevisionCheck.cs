/*
 * Checks components placed from a vault against that vault's current data. It reports deleted
 * items, revisions that are missing or not applicable, and revisions older than the newest
 * applicable released one. Visit(ProjectData) stores the project for suppression lookups, and each
 * Visit(Part) files the part by vault GUID and item GUID. Nothing is queried until Finish, which
 * runs Process synchronously through ContextSwitcher.MainContextSync. Process handles each vault
 * in turn and reports at vault level when the vault is missing, disabled or lacks hidden revision
 * support. Otherwise ProcessVaultItems fetches all of that vault's items in one request and
 * ProcessParts judges each part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class UnApplicableRevisionStateAndOutOfDateRevisionCheck : SchematicViolationCheck, ILongRunningCheck
    {
        /// <summary>
        /// Flags combined starting from zero; they are passed with EdmsVaultFlags to every batched
        /// GetItemsByGUID request.
        /// </summary>
        private static readonly Rt_EDMS.TEDMS_GetOptions EdmsOptions = 0 
            | Rt_EDMS.TEDMS_GetOptions.eEDMS_SendLargeItemRevisionData
            | Rt_EDMS.TEDMS_GetOptions.eEDMS_SendDesignItemReferenceData;
        private static readonly Rt_EDMS.TEDMS_VaultFlags EdmsVaultFlags = 0
            | Rt_EDMS.TEDMS_VaultFlags.eEDMS_LoadFile
            | Rt_EDMS.TEDMS_VaultFlags.eEDMS_LoadThumbnail;

        /// <summary>
        /// Maps vault GUID to item GUID to every part placed from that item. An entry is created
        /// only when a part is added, so no inner list is ever empty.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<Part>>> vaultComponents = new Dictionary<string, Dictionary<string, List<Part>>>();
        /// <summary>
        /// The three maps below merge violations by designator and message. Each is created on
        /// first use and lives as long as the check instance.
        /// </summary>
        private Dictionary<Tuple<string, string>, OutOfDateRevision> outOfDateViolations;
        private Dictionary<Tuple<string, string>, DeletedComponent> deletedComponentViolations;
        private Dictionary<Tuple<string, string>, UnApplicableRevisionState> revisionStatesViolations;
        private ProjectData project;

        /// <summary>
        /// GetNoErcInfo passes this field to GetSchematic, so it must be set before Finish reports
        /// anything.
        /// </summary>
        public override void Visit(ProjectData project)
        {
            this.project = project;
        }

        /// <summary>
        /// Builds a fresh suppression provider for the object's own schematic on every call;
        /// nothing is cached.
        /// </summary>
        private NoErcsCollectiveInfo GetNoErcInfo(SchematicObject obj)
        {
            return SuppressionProvider.CreateSchematicSuppressionProvider(obj.GetSchematic(project)).GetNoErcsCollectiveInfo(obj);
        }

        public override void Visit(Part part)
        {
            string vaultId = part.SchData.GetVaultGUID();
            string itemId = part.SchData.GetItemGUID();
            // A part lacking an item, revision or vault GUID is never collected and so never
            // checked.
            if (string.IsNullOrEmpty(itemId) ||
                string.IsNullOrEmpty(part.SchData.GetRevisionGUID()) ||
                string.IsNullOrEmpty(vaultId)) return;

            Dictionary<string, List<Part>> itemsMap;
            if (!vaultComponents.TryGetValue(vaultId, out itemsMap))
            {
                vaultComponents.Add(vaultId, itemsMap = new Dictionary<string, List<Part>>());
            }

            List<Part> reuses;
            if (!itemsMap.TryGetValue(itemId, out reuses))
            {
                itemsMap.Add(itemId, reuses = new List<Part>());
            }

            reuses.Add(part);
        }

        public override void Finish()
        {
            // All vault work is deferred to this point and run through
            // ContextSwitcher.MainContextSync.
            ContextSwitcher.MainContextSync(Process);
        }

        private void Process()
        {
            // With no collected parts, the vault manager is never resolved.
            if (vaultComponents.Count == 0) return;

            var eDMS_VaultManager = IoCProvider.Resolve<Rt_EDMS.IEDMS_VaultManager>();

            foreach (var vaultPair in vaultComponents)
            {
                Rt_EDMS.IEDMS_Vault vaultInterface = eDMS_VaultManager.GetInstalledVaultByGUID(vaultPair.Key);

                using (var vault = new ComWrapperExt<Rt_EDMS.IEDMS_Vault>(vaultInterface, eDMS_VaultManager, false))
                {
                    var components = vaultPair.Value;
                    // This cannot fail, because every vault and item entry holds at least one
                    // part. Vault-level problems are reported once, against whichever part comes
                    // first in dictionary order, not against every part.
                    var firstPart = components.Values.First().First();
                    // An unreachable or disabled vault gets both violation kinds and its parts are
                    // skipped. Here the revision-state violation is raised regardless of
                    // isLifecycleCheckAllowed.
                    if (vault.Value == null || !vault.Value.GetEnabled())
                    {
                        var noErcInfo = GetNoErcInfo(firstPart);
                        AddViolation(new UnApplicableRevisionState(TErrorKind.eComponentUnApplicableRevision, firstPart,
                            "Can't perform revision status validation: Failed to connect to server."), noErcInfo);

                        AddViolation(new OutOfDateRevision(TErrorKind.eItemRevisionOutdated, firstPart,
                            "Can't perform revision status validation: Failed to connect to server."), noErcInfo);

                        continue;
                    }

                    var isLifecycleCheckAllowed = DXP.Utils.IsFeatureAllowed(vault.Value, "Melnotro_AFS_Lifecycle");
                    // Without HiddenRevisionSupport, nothing is checked for this vault. A
                    // revision-state notice is raised only when the lifecycle feature is allowed,
                    // and no out-of-date one is raised.
                    if (!vault.Value.IsFeatureSupported("HiddenRevisionSupport"))
                    {
                        if (isLifecycleCheckAllowed)
                        {
                            AddViolation(new UnApplicableRevisionState(TErrorKind.eComponentUnApplicableRevision, firstPart,
                                $"Can't perform revision state validation: {vault.Value.GetHRID()} doesn't support revision state validation."), GetNoErcInfo(firstPart));
                        }

                        continue;
                    }

                    ProcessVaultItems(vault, components, isLifecycleCheckAllowed);
                }
            }
        }

        private void ProcessVaultItems(ComWrapperExt<Rt_EDMS.IEDMS_Vault> vault, Dictionary<string, List<Part>> components, bool isLifecycleCheckAllowed)
        {
            // One request covers all item GUIDs of this vault, joined with "|". Each COM result
            // below sits in a using block, so it is disposed when that block ends.
            Rt_EDMS.IULB_ItemsResult vaultItemsInterface = vault.Value.GetItemsByGUID(string.Join("|", components.Keys), EdmsOptions, EdmsVaultFlags, null, null);
            using (var vaultItems = new ComWrapperExt<Rt_EDMS.IULB_ItemsResult>(vaultItemsInterface, vault.Value, false))
            {
                Rt_EDMS.IEDM_Result recordResultInterface = vaultItems.Value.GetResult();
                using (var recordResult = new ComWrapperExt<Rt_EDMS.IEDM_Result>(recordResultInterface, vaultItems.Value, false))
                {
                    if (recordResult.Value.GetSuccess())
                    {
                        ProcessParts(components, vaultItems, isLifecycleCheckAllowed);
                    }
                    else
                    {
                        // On a failed request, every part gets its own out-of-date violation
                        // carrying the server message. It also gets a revision-state one when
                        // lifecycle checks are allowed. These violations bypass the merging maps.
                        var message = recordResult.Value.GetMessage();
                        foreach (var reuses in components.Values)
                        {
                            foreach (var part in reuses)
                            {
                                if(isLifecycleCheckAllowed)
                                    AddViolation(new UnApplicableRevisionState(TErrorKind.eComponentUnApplicableRevision, part,
                                        $"Can't perform revision status validation: {message}."), GetNoErcInfo(part));

                                AddViolation(new OutOfDateRevision(TErrorKind.eItemRevisionOutdated, part,
                                    $"Can't perform revision status validation: {message}."), GetNoErcInfo(part));
                            }
                        }
                    }
                }
            }
        }

        private void ProcessParts(Dictionary<string, List<Part>> components, ComWrapperExt<Rt_EDMS.IULB_ItemsResult> vaultItems, bool isLifecycleCheckAllowed)
        {
            // The newest created date per item is read once for all parts of the vault.
            var itemRevisionList = ExtractNewestRevisions(vaultItems.Value);

            foreach (var reuses in components.Values)
            {
                foreach (var part in reuses)
                {
                    Rt_EDMS.IULB_Item partItem = vaultItems.Value.GetItemByGUID(part.SchData.GetItemGUID());
                    using (var item = new ComWrapperExt<Rt_EDMS.IULB_Item>(partItem, vaultItems.Value, false))
                    {
                        // A null item is not treated as deleted; only an item that is found and
                        // reported inactive is. For that part the revision checks are then
                        // skipped.
                        if (item.Value != null && !item.Value.GetIsActive())
                        {
                            AddDeletedComponent(part, Consts.cErrorKindStrings[TErrorKind.eComponentRemoved]);
                            continue;
                        }
                    }

                    Rt_EDMS.IULB_ItemRevision partRev = vaultItems.Value.GetItemRevisionByGUID(part.SchData.GetRevisionGUID());
                    using (var itemRevision = new ComWrapperExt<Rt_EDMS.IULB_ItemRevision>(partRev, vaultItems.Value, false))
                    {
                        // A revision missing from the result counts as out of date, and also as a
                        // revision-state problem when lifecycle checks are allowed. It ends
                        // checking for that part.
                        if (itemRevision.Value == null)
                        {
                            if (isLifecycleCheckAllowed)
                                AddUnApplicableRevisionState(part, "Can't perform revision status validation: Revision not found.");

                            AddOutOfDateRevision(part, "Can't perform revision status validation: Revision not found.");
                            continue;
                        }

                        // A non-applicable revision is never also judged out of date, and with
                        // lifecycle checks off it raises nothing.
                        if (!itemRevision.Value.GetIsApplicable())
                        {
                            if (!isLifecycleCheckAllowed) continue;

                            AddUnApplicableRevisionState(part, Consts.cErrorKindStrings[TErrorKind.eComponentUnApplicableRevision]);
                            continue;
                        }

                        if (IsOutOfDateRevision(itemRevisionList, itemRevision.Value))
                        {
                            AddOutOfDateRevision(part, "Component revision is Out of Date.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parts with the same designator and message share one violation; the tuple compares both
        /// strings case-sensitively. The first such part creates and registers the violation, and
        /// later ones are appended as affected objects. Suppression info comes from the first part
        /// only.
        /// </summary>
        private void AddOutOfDateRevision(Part part, string message)
        {
            if(outOfDateViolations == null)
                outOfDateViolations = new Dictionary<Tuple<string, string>, OutOfDateRevision>();

            var key = Tuple.Create(part.Designator, message);
            OutOfDateRevision violation;
            if (outOfDateViolations.TryGetValue(key, out violation))
            {
                violation.AddAffectedObject(part);
                return;
            }

            var newViolation = new OutOfDateRevision(TErrorKind.eItemRevisionOutdated, part, message);
            AddViolation(newViolation, GetNoErcInfo(part));
            outOfDateViolations.Add(key, newViolation);
        }

        /// <summary>
        /// Merges by designator and message in the same way as AddOutOfDateRevision.
        /// </summary>
        private void AddDeletedComponent(Part part, string message)
        {
            if(deletedComponentViolations == null)
                deletedComponentViolations = new Dictionary<Tuple<string, string>, DeletedComponent>();

            var key = Tuple.Create(part.Designator, message);
            DeletedComponent violation;
            if (deletedComponentViolations.TryGetValue(key, out violation))
            {
                violation.AddAffectedObject(part);
                return;
            }

            var newViolation = new DeletedComponent(TErrorKind.eComponentRemoved, part, message);
            AddViolation(newViolation, GetNoErcInfo(part));
            deletedComponentViolations.Add(key, newViolation);
        }

        /// <summary>
        /// Merges by designator and message in the same way as AddOutOfDateRevision.
        /// </summary>
        private void AddUnApplicableRevisionState(Part part, string message)
        {
            if(revisionStatesViolations == null)
                revisionStatesViolations = new Dictionary<Tuple<string, string>, UnApplicableRevisionState>();

            var key = Tuple.Create(part.Designator, message);
            UnApplicableRevisionState violation;
            if (revisionStatesViolations.TryGetValue(key, out violation))
            {
                violation.AddAffectedObject(part);
                return;
            }

            var newViolation = new UnApplicableRevisionState(TErrorKind.eComponentUnApplicableRevision, part, message);
            AddViolation(newViolation, GetNoErcInfo(part));
            revisionStatesViolations.Add(key, newViolation);
        }

        /// <summary>
        /// True only when the item has a newest applicable released revision whose created date is
        /// strictly later. Example: a newest date of 30 against a placed revision created at 20
        /// gives true. Equal dates, or an item with no qualifying revision, give false.
        /// </summary>
        private bool IsOutOfDateRevision(Dictionary<string, double> itemRevisionList, Rt_EDMS.IULB_ItemRevision itemRevision)
        {
            double createdDate;
            return itemRevisionList.TryGetValue(itemRevision.GetItemGUID(), out createdDate) &&
                   createdDate > itemRevision.GetCreatedDate();
        }

        /// <summary>
        /// Keeps, for each item GUID, the largest created date among revisions that are present,
        /// applicable and have a release date above zero.
        /// </summary>
        private Dictionary<string, double> ExtractNewestRevisions(Rt_EDMS.IULB_ItemsResult items)
        {
            var itemRevisionList = new Dictionary<string, double>();
            var itemsCount = items.GetRevisionsCount();
            for (int idx = 0; idx < itemsCount; ++idx)
            {
                using (var ulbItem = new ComWrapperExt<Rt_EDMS.IULB_ItemRevision>(items.GetItemRevision(idx), items, false))
                {
                    var item = ulbItem.Value;
                    if (item == null || !item.GetIsApplicable() || item.GetReleaseDate() <= 0) continue;
                    var itemId = item.GetItemGUID();

                    double createdDate;
                    // Example: created dates 10, 30, 20 for one item store 10, then 30, then skip
                    // 20 because 30 is larger. An equal date just rewrites the same value.
                    if (itemRevisionList.TryGetValue(itemId, out createdDate) && createdDate > item.GetCreatedDate()) continue;

                    itemRevisionList[itemId] = item.GetCreatedDate();
                }
            }

            return itemRevisionList;
        }
    }
}
