/*
 * Tracks port names for one sheet. CollectChanges sorts each change into an add, a remove, or a
 * remove followed by an add when the name changes beyond case. The private overloads pass each
 * port with its current signals to the shared PortRelativesBaseCollector logic, which records the
 * name, any bus signals and the bus prefix and keeps the project collector in step.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Collectors
{
    public class PortsCollector : PortRelativesBaseCollector
    {
        public PortsCollector(Layer2Id schematicId) : base(schematicId)
        {
        }
        public PortsCollector(PortsCollector portsCollector ) : base (portsCollector)
        {
        }
        internal void CollectChanges(IEnumerable<ChangeModel<Port>> changes, IProjectScopeObjectsCollector projectCollector)
        {
            foreach(var change in changes)
            {
                if(change.IsAdded)
                {
                    AddedObject(projectCollector, change.NewObject);
                }
                else if(change.IsDeleted)
                {
                    RemovedObject(projectCollector, change.OrgObject);
                }
                else if(change.IsUpdated && !change.OrgObject.GetName().Equals(change.NewObject.GetName(), StringComparison.OrdinalIgnoreCase))
                {
                    // The old port is removed with its own signals before the new one is added. A
                    // rename that also changes the bus prefix therefore moves the name from the
                    // old prefix group to the new one.
                    RemovedObject(projectCollector, change.OrgObject);
                    AddedObject(projectCollector, change.NewObject);
                }
            }
        }
        private void AddedObject(IProjectScopeObjectsCollector projectCollector, Port port)
        {
            AddedObject(projectCollector, port, port.Signals.Value);
        }

        private void RemovedObject(IProjectScopeObjectsCollector projectCollector, Port port)
        {
            RemovedObject(projectCollector, port, port.Signals.Value);
        }
    }
}
