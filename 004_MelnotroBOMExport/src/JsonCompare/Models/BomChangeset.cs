/*
 * Computes a JSON diff between the source and target BOMs of an IBomCompareManagers. The
 * constructor exports the source, target and diff managers through the SystemBom exporter into
 * in-memory SystemBom objects, and gives source and target fresh random revision ids. It then
 * builds one VariantChangeset for each variant present in both BOMs. Changesets refer to items by
 * index in a shared item table, keyed by revision key and component key, so a part is stored once
 * per key however often it is referenced. Added items come from the target, removed ones from the
 * source and changed ones from the diff BOM.
 */
namespace Melnotro.BOM.Export.JsonCompare.Models
{
    using Newtonsoft.Json;
    using Melnotro.SystemBOM;
    using Melnotro.ActiveBOM;
    using Melnotro.BOM.Schema;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// With OptIn, only the three members marked JsonProperty here (diff, items and columnAliases)
    /// are serialized.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BomChangeset
    {
        private const string SystemBomExporterName = "SystemBom";
        private const string QuantityParameterName = "Quantity";
        /// <summary>
        /// Per-variant quantities use keys such as Quantity@V1, while the base quantity is plain
        /// Quantity.
        /// </summary>
        private static readonly string variantQuantityPrefix = $"{QuantityParameterName}@";
        private readonly SystemBom compareBom;

        private IBomCompareManagers bomComparisonManager;
        [JsonProperty("diff")] public readonly List<VariantChangeset> VariantUpdates;
        public readonly SystemBomRevision SourceBom;
        public readonly SystemBomRevision TargetBom;

        public string LeftRevisionId => SourceBom.RevisionGuid;

        public string RightRevisionId => TargetBom.RevisionGuid;

        [JsonProperty("items")]
        public ICollection<NumberedBomItem> Items => InnerItems.Values;

        [JsonProperty("columnAliases")]
        public Dictionary<string, string> ColumnAliases => TargetBom.SystemBom?.ColumnAliases;

        private Dictionary<Tuple<string, string>, NumberedBomItem> InnerItems { get; set; } =
            new Dictionary<Tuple<string, string>, NumberedBomItem>();

        public BomChangeset(IBomCompareManagers bomComparisonManager)
        {
            this.bomComparisonManager = bomComparisonManager;
            SourceBom = GetBomManagerRevision(bomComparisonManager.SourceBomManager.AsActiveBom());
            TargetBom = GetBomManagerRevision(bomComparisonManager.TargetBomManager.AsActiveBom());
            compareBom = GetSystemBom(bomComparisonManager.DiffManager.AsActiveBom());
            var variants = GetVariantsIntersection();
            VariantUpdates = variants.Select(GetChangeset)
                .Where(x => x != null)
                .ToList();
        }
        /// <summary>
        /// A new Guid is generated on every construction, so revision ids differ between runs and
        /// only serve to key items.
        /// </summary>
        private SystemBomRevision GetBomManagerRevision(IActiveBomManager manager) =>
            new SystemBomRevision
            {
                RevisionGuid = Guid.NewGuid().ToString(),
                SystemBom = GetSystemBom(manager)
            };
        private SystemBom GetSystemBom(IActiveBomManager manager)
        {
            SystemBom systemBom;

            using (var systemBomStream = new System.IO.MemoryStream())
            {
                ((IBomManager)manager).Export(SystemBomExporterName, systemBomStream, null);
                systemBomStream.Position = 0;
                // The exporter writes into the MemoryStream; Position is reset to 0 so that Load
                // reads from the start.
                systemBom = SystemBom.Load(systemBomStream);
            }
            return systemBom;
        }

        /// <summary>
        /// Returns null when the shared Items table is empty. That table spans every variant
        /// processed so far, not only this one.
        /// </summary>
        private VariantChangeset GetChangeset(string variant)
        {
            var changeset = new VariantChangeset(variant);

            void Handle(IEnumerable<IBomDifference> items, BomCompareState compareState)
            {
                // Handle processes only the differences in the given state. Any difference whose
                // component has no match with a non-zero quantity for this variant is skipped.
                foreach (var difference in items.Where(diff => diff.State == compareState))
                {
                    if (compareState == BomCompareState.ComponentAddedInTarget ||
                        compareState == BomCompareState.ComponentAddedInSource)
                    {
                        var itemsCollection = (difference.State == BomCompareState.ComponentAddedInTarget)
                            ? TargetBom.SystemBom.Items
                            : SourceBom.SystemBom.Items;
                        var item = GetPairItem(difference.Component, itemsCollection, variant);

                        if (item != null)
                        {
                            // Added items are keyed under the right revision id, while removed and
                            // changed items use the left one, so the same part can appear
                            // twice in Items.
                            var revisionKey = GetKey(difference.State == BomCompareState.ComponentAddedInTarget
                                ? RightRevisionId
                                : LeftRevisionId, variant);
                            // The index is the item's position in the shared table, whether the
                            // item was just added or already present.
                            TryAddItem(revisionKey, item, out var index);
                            var addOrRemove = new BomItemUpdate(index);
                            if (difference.State == BomCompareState.ComponentAddedInTarget)
                            {
                                if (!changeset.Added.Contains(addOrRemove))
                                    changeset.Added.Add(addOrRemove);
                            }
                            else if (!changeset.Removed.Contains(addOrRemove))
                            {
                                changeset.Removed.Add(addOrRemove);
                            }
                        }
                    }
                    else
                    {
                        // Changed items are taken from the diff BOM and keyed under the left
                        // revision id, with their property changes attached.
                        var item = GetPairItem(difference.Component, compareBom.Items, variant);

                        if (item != null)
                        {
                            var changes = GetChanges(difference, variant);
                            var leftKey = GetKey(LeftRevisionId, variant);
                            TryAddItem(leftKey, item, out var index);
                            var update = new BomItemUpdate(index, changes);
                            if (!changeset.Changed.Contains(update))
                                changeset.Changed.Add(update);
                        }
                    }
                }
            }

            var diffs = bomComparisonManager.Differences.Where(d => d.Variant == variant).ToList();

            if (diffs.Any()) {
                // The call order decides table order: added items are inserted first, then removed
                // ones, then changed ones, so an item first seen as added gets a lower index.
                Handle(diffs, BomCompareState.ComponentAddedInTarget);
                Handle(diffs, BomCompareState.ComponentAddedInSource);
                Handle(diffs, BomCompareState.PropertyValueChanged);
            }

            return Items.Any() ? changeset : null;
        }

        private string GetKey(string id, string variant)
        {
            // For example, id abc with variant V1 gives abc@V1, and an empty variant gives plain
            // abc.
            return !string.IsNullOrEmpty(variant) ? $"{id}@{variant}" : id;
        }

        private List<PropertyUpdate> GetChanges(IBomDifference diff, string variant)
        {
            var changes = new List<PropertyUpdate>();
            foreach (var tuple in diff.DifferenceList)
            {
                // The name comes from the left value, or from the right when the left is null; a
                // side that is null gives a null from or to value.
                var paramName = ((IBomParameterDefinition)tuple.Item1)?.Name ?? ((IBomParameterDefinition)tuple.Item2)?.Name;
                var fromValue = tuple.Item1?.StrValue;
                var toValue = tuple.Item2?.StrValue;

                changes.Add(new PropertyUpdate(paramName, fromValue, toValue));
            }

            return changes;
        }

        /// <summary>
        /// An item is inserted only if its key is new, and its SequenceNumber is the table size at
        /// that moment, so successive new items get 0, 1, 2 and so on. The index is then found by a
        /// linear search of the keys.
        /// </summary>
        private void TryAddItem(string source, BomItem item, out int index)
        {
            var componentKey = GetBomItemUniqueKeySet(item);
            var key = Tuple.Create(source, componentKey);

            if (!InnerItems.TryGetValue(key, out _))
            {
                var value = new NumberedBomItem(item, InnerItems.Count);
                InnerItems.Add(key, value);
            }

            index = InnerItems.Keys.ToList().IndexOf(key);
        }

        private string GetBomItemUniqueKeySet(BomItem item)
        {
            // For example, a managed item with Designator R1 and Id 42 gives R1_42.
            return GetComponentKeyValue(item) + "_" + item.Id;
        }

        private List<string> GetVariantsIntersection()
        {
            var left = GetSystemBomVariants(SourceBom.SystemBom);
            var right = GetSystemBomVariants(TargetBom.SystemBom);

            return left.Intersect(right).ToList();
        }

        /// <summary>
        /// Variants come from quantity parameters whose value parses as a non-zero unsigned
        /// integer: Quantity yields the empty base variant, and Quantity@V1 yields V1. If none are
        /// found, the base variant alone is returned.
        /// </summary>
        private List<string> GetSystemBomVariants(SystemBom systemBom)
        {
            var variants = systemBom.Items
                .SelectMany(x => x.Parameters)
                .Where(x => x.Key.StartsWith(QuantityParameterName))
                .Where(x => uint.TryParse(x.Value, out var quantity) && quantity != 0)
                .Select(x => x.Key.Equals(QuantityParameterName) ? string.Empty : x.Key.Substring(variantQuantityPrefix.Length))
                .Distinct()
                .ToList();
            if (!variants.Any())
                variants.Add(string.Empty);
            return variants;
        }

        private string GetQuantityParameterKey(string variant)
        {
            return !string.IsNullOrEmpty(variant) ? $"{variantQuantityPrefix}{variant}" : QuantityParameterName;
        }

        /// <summary>
        /// The base variant uses the item's Quantity. Otherwise the Quantity@variant parameter is
        /// parsed, and a missing or unparsable value gives 0.
        /// </summary>
        private uint GetQuantity(IBomItem component, string variant)
        {
            if (string.IsNullOrEmpty(variant))
                return component.Quantity;
            component.Parameters.TryGetValue(GetQuantityParameterKey(variant), out var quantityValue);
            uint.TryParse(quantityValue, out var quantity);
            return quantity;
        }

        private bool IsManualComponent(IBomItem component)
        {
            return component.Parameters.TryGetValue("ItemType", out var itemType) &&
                   ParameterName.Manual.IsManualParameter(itemType);
        }

        private bool IsManagedComponent(IBomItem bomItem)
        {
            return bomItem.Parameters.TryGetValue("ItemGUID", out var itemGuid) && !string.IsNullOrEmpty(itemGuid);
        }

        private string GetComponentKey(IBomItem item)
        {
            // Managed items (non-empty ItemGUID) are identified by Designator, and all others by
            // UniqueId.
            return !IsManagedComponent(item) ? "UniqueId" : "Designator";
        }

        private string GetComponentKeyValue(IBomItem source)
        {
            var key = GetComponentKey(source);

            return source.Parameters[key];
        }

        /// <summary>
        /// Candidates match on the %ID% parameter, and the first one with a non-zero quantity for
        /// the variant wins. If none qualifies, null is returned and the caller skips the
        /// difference.
        /// </summary>
        private BomItem GetPairItem(IBomComponent source,
            ICollection<BomItem> targets,
            string variant)
        {
            return targets.Where(x => x.Parameters["%ID%"].Equals(source.Parameters["%ID%"].StrValue))
                .FirstOrDefault(bomItem => GetQuantity(bomItem, variant) != 0);
        }
    }

    /// <summary>
    /// Top-level JSON document combining the version, both revisions and the changeset.
    /// </summary>
    public class BomComparison
    {
        [JsonProperty("version")] public string Version { get; set; }
        [JsonProperty("left")] public SystemBomRevision Left { get; set; }
        [JsonProperty("right")] public SystemBomRevision Right { get; set; }
        [JsonProperty("changeset")] public BomChangeset Changeset { get; set; }
    }
}
