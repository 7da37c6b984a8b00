/*
 * Tracks a schematic's cross-sheet connectors by their signals, using the add and remove logic in
 * PortRelativesBaseCollector, which registers this collector with the project collector. Each
 * change is replayed as an add, a remove, or a remove followed by an add.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Utils;

namespace Melnotro.Sch.Core.Collectors
{
    public class CrossSheetConnectorsCollector : PortRelativesBaseCollector
    {
        public CrossSheetConnectorsCollector(Layer2Id schematicId) : base(schematicId)
        {
        }

        public CrossSheetConnectorsCollector(CrossSheetConnectorsCollector crossSheetConnectorsCollector) : base(crossSheetConnectorsCollector)
        {
        }

        internal void CollectChanges(IEnumerable<ChangeModel<CrossSheetConnector>> changes, IProjectScopeObjectsCollector projectCollector)
        {
            foreach (ChangeModel<CrossSheetConnector> change in changes)
            {
                if (change.IsAdded)
                {
                    AddedObject(projectCollector, change.NewObject);
                }
                else if (change.IsDeleted)
                {
                    RemovedObject(projectCollector, change.OrgObject);
                }
                else if (change.IsUpdated && !change.OrgObject.GetName().Equals(change.NewObject.GetName(), StringComparison.OrdinalIgnoreCase))
                {
                    // The old object is removed before the new one is added, so a text held only
                    // by this connector is unregistered and then registered again.
                    RemovedObject(projectCollector, change.OrgObject);
                    AddedObject(projectCollector, change.NewObject);
                }
            }
        }

        private void AddedObject(IProjectScopeObjectsCollector projectCollector, CrossSheetConnector crossSheet)
        {
            // The connector's Signals value is the text handed to the base collector.
            AddedObject(projectCollector, crossSheet, crossSheet.Signals.Value);
        }

        private void RemovedObject(IProjectScopeObjectsCollector projectCollector, CrossSheetConnector crossSheet)
        {
            RemovedObject(projectCollector, crossSheet, crossSheet.Signals.Value);
        }
    }
}
