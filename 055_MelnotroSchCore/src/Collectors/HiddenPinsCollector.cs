/*
 * Maps the hidden net names of each part's hidden pins to those pins' ids. It registers this
 * collector with the project collector when a name first appears and unregisters it when the
 * name's last pin is gone. Any change that is neither an add nor a delete is replayed in full: the
 * original part's pins are removed and the new part's pins added, even if nothing relevant
 * changed.
 */
using System.Collections.Generic;

using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Collectors
{
    public class HiddenPinsCollector : BaseCollector
    {
        public HiddenPinsCollector(Layer2Id schematicId) : base(schematicId)
        {
        }

        /// <summary>
        /// Takes any BaseCollector, so the occurrence map can be copied from another collector
        /// subclass.
        /// </summary>
        public HiddenPinsCollector(BaseCollector collector) : base(collector)
        {
        }

        internal void CollectChanges(IEnumerable<ChangeModel<Part>> changes, IProjectScopeObjectsCollector projectCollector)
        {
            foreach (ChangeModel<Part> change in changes)
            {
                if (change.IsAdded)
                {
                    AddedObject(projectCollector, change.NewObject);
                }
                else if (change.IsDeleted)
                {
                    RemovedObject(projectCollector, change.OrgObject);
                }
                else
                {
                    // Remove runs first, so a name held only by this part drops to zero pins: the
                    // collector is unregistered, then registered again by the add.
                    RemovedObject(projectCollector, change.OrgObject);
                    AddedObject(projectCollector, change.NewObject);
                }
            }
        }

        private void RemovedObject(IProjectScopeObjectsCollector projectCollector, Part part)
        {
            foreach (HiddenPin hiddenPin in part.GetHiddenPins())
            {
                // Pins with an empty hidden net name are skipped and never reach the map.
                if (hiddenPin.GetHiddenNetName().Length != 0)
                {
                    TryRemove(hiddenPin.GetHiddenNetName(), hiddenPin.Id, text => projectCollector.RemoveCollector(text, this));
                }
            }
        }

        private void AddedObject(IProjectScopeObjectsCollector projectCollector, Part part)
        {
            foreach (HiddenPin hiddenPin in part.GetHiddenPins())
            {
                if (hiddenPin.GetHiddenNetName().Length != 0)
                {
                    TryAdd(hiddenPin.GetHiddenNetName(), hiddenPin.Id, text => projectCollector.AddCollector(text, this));
                }
            }
        }
    }
}
