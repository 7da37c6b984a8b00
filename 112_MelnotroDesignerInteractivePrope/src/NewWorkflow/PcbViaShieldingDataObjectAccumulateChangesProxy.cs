/*
 * Buffers edits to a via-shielding data object until they are sent. Each setter keeps a value in a
 * nullable field only when it differs from the wrapped object's current value, and getters return
 * that value or fall back to the wrapped object. SendChangesOverride copies every buffered value
 * into the wrapped object, pushes the template layer pair list, then calls ClearChanges(false).
 * ClearChangesOverride drops the buffer and, when cancelling, undoes a pending rebuild. Template
 * layer pairs are read lazily into two lists, an untouched baseline and a working copy, which are
 * compared by name to detect a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow
{
    internal class PcbViaShieldingDataObjectAccumulateChangesProxy : PcbTemplateBasedDataObjectAccumulateChangesProxy,
        IPcbViaShieldingDataObject
    {
        /// <summary>
        /// Matches layer pairs by name when the baseline and working lists are compared.
        /// </summary>
        private readonly TemplateLayerPairComparer templatePairsComparer = new TemplateLayerPairComparer();
        /// <summary>
        /// Set only by the one-argument constructor; every member that reads it needs that
        /// constructor to have been used.
        /// </summary>
        private readonly PcbViaShieldingDataObject original;
        /// <summary>
        /// Unlike the value fields, null here means no pending net, so assigning null cannot be
        /// buffered and reads fall back to the wrapped object's net.
        /// </summary>
        private IPCB_Net templateViaNet;

        /// <summary>
        /// In each of these fields, null means unchanged; a value means it differed from the
        /// wrapped object when it was assigned.
        /// </summary>
        private int? tempRowSpacing;
        private bool? tempStagger;
        private int? tempDistance;
        private int? tempGrid;
        private int? tempRowCount;
        private bool? tempAddShielding;
        private bool? tempAddClearanceCutout;
        private int? tempViaPitch;
        private bool? tempEqualPitch;
        private bool? tempIsInner;
        private bool? isConstrainArea;

        /// <summary>
        /// Working copy that Add and Clear edit; the wrapped object sees it only when changes are
        /// sent.
        /// </summary>
        private List<IPCB_DrillLayerPair> currentTemplateLayerPairs;
        /// <summary>
        /// Snapshot taken on first access and used as the baseline for change detection.
        /// </summary>
        private List<IPCB_DrillLayerPair> originalTemplateLayerPairs;

        /// <summary>
        /// Passes null to the base and leaves the wrapped object unset.
        /// </summary>
        public PcbViaShieldingDataObjectAccumulateChangesProxy() : base(null)
        {
        }

        public PcbViaShieldingDataObjectAccumulateChangesProxy(PcbViaShieldingDataObject original) : base(original)
        {
            this.original = original;
        }

        public int RowSpacing
        {
            get => tempRowSpacing ?? original.RowSpacing;
            // Example: if the wrapped RowSpacing is 10, setting 12 buffers 12, and setting 10
            // afterwards resets the field to null, so it no longer counts as a change.
            set => tempRowSpacing = original.RowSpacing != value ? value : null;
        }

        public bool Stagger
        {
            get => tempStagger ?? original.Stagger;
            set => tempStagger = original.Stagger != value ? value : null;
        }

        public int Distance
        {
            get => tempDistance ?? original.Distance;
            set => tempDistance = original.Distance != value ? value : null;
        }

        public int Grid
        {
            get => tempGrid ?? original.Grid;
            set => tempGrid = original.Grid != value ? value : null;
        }

        public int RowCount
        {
            get => tempRowCount ?? original.RowCount;
            set => tempRowCount = original.RowCount != value ? value : null;
        }

        public bool AddShielding
        {
            get => tempAddShielding ?? original.AddShielding;
            set => tempAddShielding = original.AddShielding != value ? value : null;
        }

        public bool AddClearanceCutout
        {
            get => tempAddClearanceCutout ?? original.AddClearanceCutout;
            set => tempAddClearanceCutout = original.AddClearanceCutout != value ? value : null;
        }

        /// <summary>
        /// Not buffered: writes go straight to the wrapped object, so clearing the buffer does not
        /// undo them.
        /// </summary>
        public bool SelectedObjects
        {
            get { return original.SelectedObjects; }
            set { original.SelectedObjects = value; }
        }

        public int ObjectsCount => original.ObjectsCount;

        public IPCB_Net TemplateViaNet
        {
            get => templateViaNet ?? original.TemplateViaNet;

            // The comparison is by reference, so assigning the wrapped object's own net clears the
            // buffered one.
            set => templateViaNet = original.TemplateViaNet != value ? value : null;
        }

        /// <summary>
        /// Passes through without buffering and is kept apart from the buffered TemplateViaNet.
        /// </summary>
        public string TemplateViaNetName
        {
            get => original.TemplateViaNetName;
            set => original.TemplateViaNetName = value;
        }

        public int ViaPitch
        {
            get => tempViaPitch ?? original.ViaPitch;
            set => tempViaPitch = original.ViaPitch != value ? value : null;
        }

        public bool EqualPitch
        {
            get => tempEqualPitch ?? original.EqualPitch;
            set => tempEqualPitch = original.EqualPitch != value ? value : null;
        }

        public bool IsInner
        {
            get => tempIsInner ?? original.IsInner;
            set => tempIsInner = original.IsInner != value ? value : null;
        }

        public bool IsConstrainArea
        {
            get => isConstrainArea ?? original.IsConstrainArea;
            set
            {
                isConstrainArea = original.IsConstrainArea != value ? value : null;
            }
        }

        /// <summary>
        /// When IsInner, buffered or not, is true, a set template via net name must match the
        /// wrapped object's NetName exactly, comparing ordinally. In every case ViaPitch must be at
        /// least the base's HoleSize, so a pitch of 20 with a hole size of 25 returns false.
        /// </summary>
        public bool CanApply()
        {
            if (IsInner)
            {
                // Reads the net name through the wrapped object's INetItemDataObject view.
                INetItemDataObject net = original;

                if (net != null && TemplateViaNetName != null &&
                    !TemplateViaNetName.Equals(net.NetName, StringComparison.Ordinal))
                {
                    return false;
                }
            }
            
            return ViaPitch >= HoleSize;
        }

        /// <summary>
        /// Forwards to the wrapped object right away instead of buffering.
        /// </summary>
        public bool EditArea(bool applyImmediately = true) => original.EditArea(applyImmediately);

        /// <summary>
        /// SetupTemplateLayerPairs ensures both lists exist before the working copy is touched.
        /// </summary>
        public void AddTemplateLayerPair(IPCB_DrillLayerPair pcbLayerPair)
        {
            SetupTemplateLayerPairs();
            currentTemplateLayerPairs.Add(pcbLayerPair);
        }

        public IPCB_DrillLayerPair GetTemplateLayerPair(int index)
        {
            SetupTemplateLayerPairs();
            // An index outside the working list throws, as the List indexer does.
            return currentTemplateLayerPairs[index];
        }

        public void ClearTemplateLayerPairs()
        {
            SetupTemplateLayerPairs();
            // After setup the list is never null, so this clear always runs.
            currentTemplateLayerPairs?.Clear();
        }

        public int GetTemplateLayerPairsCount()
        {
            SetupTemplateLayerPairs();
            return currentTemplateLayerPairs.Count;
        }

        /// <summary>
        /// Only fields holding a value are written. The layer pairs are pushed before the buffer is
        /// cleared, so the working list still holds the edits when they are copied.
        /// </summary>
        protected override void SendChangesOverride()
        {
            if (tempRowSpacing.HasValue)
            {
                original.RowSpacing = tempRowSpacing.Value;
            }

            if (tempStagger.HasValue)
            {
                original.Stagger = tempStagger.Value;
            }

            if (tempDistance.HasValue)
            {
                original.Distance = tempDistance.Value;
            }

            if (tempGrid.HasValue)
            {
                original.Grid = tempGrid.Value;
            }

            if (tempRowCount.HasValue)
            {
                original.RowCount = tempRowCount.Value;
            }

            if (tempAddShielding.HasValue)
            {
                original.AddShielding = tempAddShielding.Value;
            }

            if (tempAddClearanceCutout.HasValue)
            {
                original.AddClearanceCutout = tempAddClearanceCutout.Value;
            }

            // The net uses a null check because its field is a reference, not a nullable value.
            if (templateViaNet != null)
            {
                original.TemplateViaNet = templateViaNet;
            }

            if (tempViaPitch.HasValue)
            {
                original.ViaPitch = tempViaPitch.Value;
            }

            if (tempEqualPitch.HasValue)
            {
                original.EqualPitch = tempEqualPitch.Value;
            }

            if (tempIsInner.HasValue)
            {
                original.IsInner = tempIsInner.Value;
            }

            if (isConstrainArea.HasValue)
            {
                original.IsConstrainArea = isConstrainArea.Value;
            }

            SendTemplateLayerPairsChanges();
            ClearChanges(false);
        }

        /// <summary>
        /// Resets every buffered value, then rebuilds both layer pair lists from the wrapped
        /// object. After a send, the new baseline therefore reflects the pairs that were just
        /// pushed.
        /// </summary>
        protected override void ClearChangesOverride(bool fromCancellation)
        {
            tempRowSpacing = null;
            tempStagger = null;
            tempDistance = null;
            tempGrid = null;
            tempRowCount = null;
            tempAddShielding = null;
            tempAddClearanceCutout = null;
            templateViaNet = null;
            tempViaPitch = null;
            tempEqualPitch = null;
            tempIsInner = null;
            isConstrainArea = null;

            // Clears the working list before dropping it; the wrapped object's own pairs stay
            // unaffected.
            if (currentTemplateLayerPairs != null)
            {
                currentTemplateLayerPairs.Clear();
                currentTemplateLayerPairs = null;
            }
            originalTemplateLayerPairs = null;
            SetupTemplateLayerPairs();

            // Only a cancellation with a pending rebuild resets the flag and then asks the wrapped
            // object to cancel its modification.
            if (fromCancellation && original.NeedRebuild)
            {
                original.NeedRebuild = false;
                original.CancelModify();
            }
        }

        /// <summary>
        /// A pending rebuild on the wrapped object counts as a change even when nothing is
        /// buffered.
        /// </summary>
        protected override bool HasAccumulatedChangesOverride()
        {
            return tempRowSpacing != null
                   || tempStagger != null
                   || tempDistance != null
                   || tempGrid != null
                   || tempRowCount != null
                   || tempAddShielding != null
                   || tempAddClearanceCutout != null
                   || tempViaPitch != null
                   || tempEqualPitch != null
                   || tempIsInner != null
                   || templateViaNet != null
                   || isConstrainArea != null
                   || original.NeedRebuild
                   || HasTemplateLayerPairsChanged();
        }
        
        /// <summary>
        /// Reports no change until both lists exist. Differing counts mean a change; otherwise both
        /// lists are sorted by name and compared pairwise by name, ignoring case, so lists holding
        /// pairs named A,B and B,A count as unchanged.
        /// </summary>
        private bool HasTemplateLayerPairsChanged()
        {
            if (currentTemplateLayerPairs == null || originalTemplateLayerPairs == null)
            {
                return false;
            }

            if (currentTemplateLayerPairs.Count != originalTemplateLayerPairs.Count)
            {
                return true;
            }

            return !originalTemplateLayerPairs
                .OrderBy(x => x.GetState_Name())
                .SequenceEqual(currentTemplateLayerPairs.OrderBy(x => x.GetState_Name()), templatePairsComparer);
        }

        /// <summary>
        /// Replaces the wrapped object's whole list instead of applying a difference.
        /// </summary>
        private void SendTemplateLayerPairsChanges()
        {
            if (!HasTemplateLayerPairsChanged())
            {
                return;
            }

            original.ClearTemplateLayerPairs();
            foreach (var pair in currentTemplateLayerPairs)
            {
                original.AddTemplateLayerPair(pair);
            }
        }

        /// <summary>
        /// Fills each missing list from the wrapped object's indexed accessors. Both are built from
        /// the same source, so they start equal but are separate List instances.
        /// </summary>
        private void SetupTemplateLayerPairs()
        {
            if (originalTemplateLayerPairs == null)
            {
                originalTemplateLayerPairs = Enumerable.Range(0, original.GetTemplateLayerPairsCount())
                        .Select(original.GetTemplateLayerPair)
                        .ToList();
            }

            if (currentTemplateLayerPairs == null)
            {
                currentTemplateLayerPairs = Enumerable.Range(0, original.GetTemplateLayerPairsCount())
                    .Select(original.GetTemplateLayerPair)
                    .ToList()
;
            }
        }

        /// <summary>
        /// Two pairs are equal when their names match, ignoring case; SequenceEqual calls only
        /// Equals.
        /// </summary>
        private class TemplateLayerPairComparer : EqualityComparer<IPCB_DrillLayerPair>
        {
            public override bool Equals(IPCB_DrillLayerPair x, IPCB_DrillLayerPair y)
            {
                return string.Equals(x.GetState_Name(), y.GetState_Name(), StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode(IPCB_DrillLayerPair obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
