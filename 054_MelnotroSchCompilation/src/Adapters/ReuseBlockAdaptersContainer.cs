/*
 * Holds the reuse blocks of one flattened document and answers lookups by index, by block id and
 * by component. The two lookup maps are built lazily from the block list on first use and then
 * kept. Later changes to the list are therefore not reflected in them. When two blocks share a
 * block id or a component unique id, the block that comes first in list order wins.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class ReuseBlockAdaptersContainer : BaseAdapter, IReuseBlocks
    {
        private readonly IReadOnlyList<ReuseBlockAdapter> reuseBlocks;
        /// <summary>
        /// A Lazy built from a delegate uses the default thread-safe mode, so concurrent first
        /// reads build the map only once.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, ReuseBlockAdapter>> reuseBlocksByComponentsUniqueIdsMap;
        private readonly Lazy<IReadOnlyDictionary<string, ReuseBlockAdapter>> reuseBlocksByIdsMap;

        private readonly DocumentFlattenedAdapter ownerDocument;

        public ReuseBlockAdaptersContainer(Layer3Id id, IReadOnlyList<ReuseBlockAdapter> reuseBlocks, DocumentFlattenedAdapter ownerDocument) : base(id)
        {
            this.reuseBlocks = reuseBlocks;
            this.reuseBlocksByComponentsUniqueIdsMap = new (CollectReuseBlocksByComponentsUniqueIdsMap);
            this.reuseBlocksByIdsMap = new (CollectReuseBlocksByIdsMap);
            this.ownerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eReuseBlocks;

        /// <summary>
        /// For example, block A holding u1 and u2 and block B holding u2 and u3 yield u1→A, u2→A,
        /// u3→B. The ContainsKey check keeps the first block and prevents Add from throwing.
        /// </summary>
        private IReadOnlyDictionary<string, ReuseBlockAdapter> CollectReuseBlocksByComponentsUniqueIdsMap()
        {
            Dictionary<string, ReuseBlockAdapter> result = new Dictionary<string, ReuseBlockAdapter>();

            foreach (var reuseBlock in reuseBlocks)
            {
                foreach (var uniqueId in reuseBlock.GetReuseComponentsUniqueIds())
                {
                    if (!result.ContainsKey(uniqueId))
                    {
                        result.Add(uniqueId, reuseBlock);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the default Dictionary comparer, so block id lookups are case-sensitive, unlike the
        /// case-insensitive document maps.
        /// </summary>
        private IReadOnlyDictionary<string, ReuseBlockAdapter> CollectReuseBlocksByIdsMap()
        {
            Dictionary<string, ReuseBlockAdapter> result = new Dictionary<string, ReuseBlockAdapter>();

            foreach (var reuseBlock in reuseBlocks)
            {
                var id = reuseBlock.DM_BlockID();
                if (!result.ContainsKey(id))
                {
                    result.Add(id, reuseBlock);
                }
            }

            return result;
        }

        public override string DM_LongDescriptorString() => DM_ObjectKindString();
        public override IDocument DM_OwnerDocument() => ownerDocument;
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eReuseBlocks;

        public int DM_GetReuseBlockCount() => this.reuseBlocks.Count;
        public IReuseBlock DM_GetReuseBlockByIndex(int index) => this.reuseBlocks[index];
        /// <summary>
        /// First access of Value triggers the build. A null component is looked up as the empty
        /// string and yields null.
        /// </summary>
        public IReuseBlock DM_FindReuseBlockByComponent(IComponent component) =>
            reuseBlocksByComponentsUniqueIdsMap.Value.TryGetValue(component?.DM_UniqueId() ?? string.Empty, out var reuseBlock) ? reuseBlock : null;
        /// <summary>
        /// A null block id is turned into the empty string, so the lookup returns null instead of
        /// throwing.
        /// </summary>
        public IReuseBlock DM_FindReuseBlockByID(string blockId) => 
            reuseBlocksByIdsMap.Value.TryGetValue(blockId ?? string.Empty, out var reuseBlock) ? reuseBlock : null;
    }
}
