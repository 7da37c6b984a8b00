/*
 * Tracks power object names for one sheet and mirrors them into the project collector. Unlike net
 * labels and ports, there is no bus handling. Each object is recorded only under its name and id
 * through the base TryAdd and TryRemove, whose callbacks register or unregister this collector
 * under that name.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Collectors
{
    public class PowerObjectsCollector : BaseCollector
    {
        public PowerObjectsCollector(Layer2Id schematicId) : base(schematicId)
        {
        }
        public PowerObjectsCollector(PowerObjectsCollector powerObjectsCollector) : base(powerObjectsCollector)
        {
        }
        internal void CollectChanges(IEnumerable<ChangeModel<PowerObject>> changes, IProjectScopeObjectsCollector projectCollector)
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
                    // A rename that only changes case is ignored. Any other rename withdraws the
                    // old name first and then records the new one.
                    RemovedObject(projectCollector, change.OrgObject);
                    AddedObject(projectCollector, change.NewObject);
                }
            }
        }
        private void RemovedObject(IProjectScopeObjectsCollector projectCollector, PowerObject powerObject)
        {
            TryRemove(powerObject.GetName(), powerObject.Id, text => projectCollector.RemoveCollector(text, this));
        }

        private void AddedObject(IProjectScopeObjectsCollector projectCollector, PowerObject powerObject)
        {
            TryAdd(powerObject.GetName(), powerObject.Id, text => projectCollector.AddCollector(text, this));
        }
    }
}
