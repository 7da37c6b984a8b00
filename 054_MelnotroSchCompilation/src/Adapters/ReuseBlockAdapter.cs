/*
 * Wraps one reuse block of a flattened document. It exposes the block id, the vault, item and item
 * revision GUIDs from its info record, and the reuse components the block holds. Components are
 * served by position from the list and by component unique id from the map. Both collections come
 * from the caller, so index access and lookup agree only if they describe the same components.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class ReuseBlockAdapter : BaseAdapter, IReuseBlock
    {
        private readonly string blockId;
        private readonly ReuseBlockInfo blockInfo;

        private readonly IReadOnlyList<ReuseComponentAdapter> reuseComponents;
        private readonly IReadOnlyDictionary<string, ReuseComponentAdapter> reuseComponentsMap;

        private readonly DocumentFlattenedAdapter ownerDocument;

        public ReuseBlockAdapter(
            Layer3Id id,
            string blockId,
            ReuseBlockInfo blockInfo,
            IReadOnlyList<ReuseComponentAdapter> reuseComponents,
            IReadOnlyDictionary<string, ReuseComponentAdapter> reuseComponentsMap,
            DocumentFlattenedAdapter ownerDocument) : base(id)
        {
            this.blockId = blockId;
            this.blockInfo = blockInfo;
            this.reuseComponents = reuseComponents;
            this.reuseComponentsMap = reuseComponentsMap;
            this.ownerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eReuseBlock;

        /// <summary>
        /// Orders first by the base adapter comparison. Only when that ties does it fall back to
        /// comparing block ids with the alphanumeric comparer.
        /// </summary>
        public static int Compare(ReuseBlockAdapter reuseBlockAdapter1, ReuseBlockAdapter reuseBlockAdapter2)
        {
            var idFirst = BaseAdapter.Compare(reuseBlockAdapter1, reuseBlockAdapter2);
            if (idFirst != 0)
            {
                return idFirst;
            }

            return AlphaNumericComparatorFast.Instance.Compare(reuseBlockAdapter1.DM_BlockID(), reuseBlockAdapter2.DM_BlockID());
        }

        /// <summary>
        /// The map keys are read by the blocks container to build its lookup from component unique
        /// id to block.
        /// </summary>
        public IEnumerable<string> GetReuseComponentsUniqueIds() => reuseComponentsMap.Keys;

        public override string DM_LongDescriptorString() => DM_ObjectKindString() + " " + this.blockId;
        public override IDocument DM_OwnerDocument() => ownerDocument;
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eReuseBlock;

        public string DM_BlockID() => this.blockId;

        public string DM_BlockVaultGUID() => this.blockInfo.VaultGuid;

        public string DM_BlockItemGUID() => this.blockInfo.ItemGuid;

        public string DM_BlockItemRevisionGUID() => this.blockInfo.ItemRevisionGuid;

        public int DM_GetReuseComponentCount() => this.reuseComponents.Count;

        /// <summary>
        /// There is no range check, so an index outside 0 to count minus 1 throws from the list.
        /// </summary>
        public IReuseComponent DM_GetReuseComponentByIndex(int argIndex) => this.reuseComponents[argIndex];

        /// <summary>
        /// A null component becomes an empty-string key, so the result is null rather than an
        /// exception.
        /// </summary>
        public IReuseComponent DM_FindReuseComponent(IComponent component) => 
            this.reuseComponentsMap.TryGetValue(component?.DM_UniqueId() ?? string.Empty, out var reuseComponent) ? reuseComponent : null;
    }
}
