/*
 * Keeps one sheet's index of net label texts and feeds it into the project-wide index.
 * CollectChanges turns each add, delete or text change into AddedObject and RemovedObject calls.
 * These update the base class's per-text occurrence records through TryAdd and TryRemove, and
 * inside the callbacks they pass, register or unregister this collector with the project
 * collector. A bus label is recorded under its own text and also under each of its member signals.
 * Its bus format is kept in a case-insensitive map that the project collector reads.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Collectors
{
    public class NetLabelsCollector : BaseCollector
    {
        /// <summary>
        /// Maps a bus label's text to its parsed signals. Keys ignore case, so labels differing
        /// only in case share one entry.
        /// </summary>
        private readonly Dictionary<string, BusSignals> netLabelBusFormatOccurrence =
            new Dictionary<string, BusSignals>(StringComparer.OrdinalIgnoreCase);

        public NetLabelsCollector(Layer2Id schematicId) : base(schematicId)
        {
        }
        public NetLabelsCollector(NetLabelsCollector netLabelsCollector) : base(netLabelsCollector)
        {
            // The copy gets its own dictionary, so later adds and removes on either collector
            // leave the other unchanged.
            netLabelBusFormatOccurrence = new Dictionary<string, BusSignals>(netLabelsCollector.netLabelBusFormatOccurrence, StringComparer.OrdinalIgnoreCase);
        }

        internal void CollectChanges(IEnumerable<ChangeModel<NetLabel>> changes, IProjectScopeObjectsCollector projectCollector)
        {
            foreach (var change in changes)
            {
                if(change.IsAdded)
                {
                    AddedObject(projectCollector, change.NewObject);
                }
                else if(change.IsDeleted)
                {
                    RemovedObject(projectCollector, change.OrgObject);
                }
                else if(change.IsUpdated && !change.OrgObject.Text.Equals(change.NewObject.Text, StringComparison.OrdinalIgnoreCase))
                {
                    // An update counts only when the text changes beyond case. A case-only edit is
                    // skipped, so the entry stays under the text first seen. The old text is
                    // withdrawn before the new one is added.
                    RemovedObject(projectCollector, change.OrgObject);
                    AddedObject(projectCollector, change.NewObject);
                }
            }
        }

        private void AddedObject(IProjectScopeObjectsCollector projectCollector, NetLabel label)
        {
            TryAdd(label.Text, label.Id, text =>
            {
                projectCollector.AddCollector(text, this);
                if(label.Signals.Value.IsBusSignalsLabel())
                {
                    netLabelBusFormatOccurrence.Add(label.Text, label.Signals.Value);
                }
            });

            // Each member signal is registered under the same label id, so a search by any single
            // signal name finds this label.
            if(label.Signals.Value.IsBusSignalsLabel())
            {
                foreach(var signal in label.Signals.Value.GetSignals())
                {
                    TryAdd(signal, label.Id, text => projectCollector.AddCollector(text, this));
                }
            }
        }

        private void RemovedObject(IProjectScopeObjectsCollector projectCollector, NetLabel label)
        {
            TryRemove(label.Text, label.Id, text =>
            {
                projectCollector.RemoveCollector(text, this);
                if(label.Signals.Value.IsBusSignalsLabel())
                {
                    netLabelBusFormatOccurrence.Remove(label.Text);
                }
            });

            if(label.Signals.Value.IsBusSignalsLabel())
            {
                foreach(var signal in label.Signals.Value.GetSignals())
                {
                    TryRemove(signal, label.Id, text => projectCollector.RemoveCollector(text, this));
                }
            }

        }

        public IReadOnlyDictionary<string, BusSignals> GetNetLabelsBusFormat()
        {
            // Returns the live dictionary, so callers see later changes; the read-only interface
            // only stops them from editing it.
            return netLabelBusFormatOccurrence;
        }
    }
}
