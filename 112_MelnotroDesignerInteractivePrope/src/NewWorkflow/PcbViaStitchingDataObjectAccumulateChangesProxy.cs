/*
 * Buffers edits to a via-stitching data object using the same pattern as the shielding proxy.
 * Setters keep a value only when it differs from the wrapped object, and getters fall back to the
 * wrapped object. SendChangesOverride writes the values that are set and then calls
 * ClearChanges(false); ClearChangesOverride drops them and, when cancelling, undoes a pending
 * rebuild. EditArea and EditRule bypass the buffer, and there are no layer pair lists here.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow
{
    internal class PcbViaStitchingDataObjectAccumulateChangesProxy : PcbTemplateBasedDataObjectAccumulateChangesProxy,
        IPcbViaStitchingDataObject, IPcbRuleEdit
    {
        /// <summary>
        /// Passes null to the base and leaves the wrapped object unset, so members that read it
        /// need the other constructor.
        /// </summary>
        public PcbViaStitchingDataObjectAccumulateChangesProxy() : base(null)
        {
        }

        public PcbViaStitchingDataObjectAccumulateChangesProxy(PcbViaStitchingDataObject original) : base(original)
        {
            this.original = original;
        }

        /// <summary>
        /// Both edit calls forward immediately and are not undone by clearing the buffer.
        /// </summary>
        public bool EditArea(bool applyImmediately = true) => original.EditArea(applyImmediately);

        public void EditRule(IPCB_Rule rule) => original.EditRule(rule);

        public int OffsetX
        {
            get => offsetX ?? original.OffsetX;
            set
            {
                // Example: with a wrapped OffsetX of 0, setting 5 buffers 5, and setting 0 again
                // clears the field.
                offsetX = original.OffsetX != value ? value : null;
            }
        }

        public int OffsetY
        {
            get => offsetY ?? original.OffsetY;
            set => offsetY = original.OffsetY != value ? value : null;
        }

        public bool Stagger
        {
            get => stagger ?? original.Stagger;
            set => stagger = original.Stagger != value ? value : null;
        }

        public int Grid
        {
            get => grid ?? original.Grid;
            set => grid = original.Grid != value ? value : null;
        }

        public int DefaultViaPadClearance
        {
            get => defaultViaPadClearance ?? original.DefaultViaPadClearance;
            set => defaultViaPadClearance = original.DefaultViaPadClearance != value ? value : null;
        }

        public int Pullback
        {
            get => pullBack ?? original.Pullback;
            set => pullBack = original.Pullback != value ? value : null;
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
        /// Uses the buffered or wrapped Grid; a grid of 30 with the base's HoleSize of 30 passes,
        /// and 29 fails.
        /// </summary>
        public bool CanApply()
        {
            return Grid >= HoleSize;
        }

        /// <summary>
        /// Only fields holding a value reach the wrapped object before the buffer is cleared.
        /// </summary>
        protected override void SendChangesOverride()
        {
            if (offsetX.HasValue)
            {
                original.OffsetX = offsetX.Value;
            }

            if (offsetY.HasValue)
            {
                original.OffsetY = offsetY.Value;
            }

            if (stagger.HasValue)
            {
                original.Stagger = stagger.Value;
            }

            if (grid.HasValue)
            {
                original.Grid = grid.Value;
            }

            if (isConstrainArea.HasValue)
            {
                original.IsConstrainArea = isConstrainArea.Value;
            }

            if (pullBack.HasValue)
            {
                original.Pullback = pullBack.Value;
            }

            if (defaultViaPadClearance.HasValue)
            {
                original.DefaultViaPadClearance = defaultViaPadClearance.Value;
            }

            ClearChanges(false);
        }

        protected override void ClearChangesOverride(bool fromCancellation)
        {
            offsetX = null;
            offsetY = null;
            stagger = null;
            grid = null;
            pullBack = null;
            isConstrainArea = null;
            defaultViaPadClearance = null;

            // Unlike the shielding proxy, this leaves NeedRebuild unchanged before calling
            // CancelModify.
            if (fromCancellation && original.NeedRebuild)
            {
                original.CancelModify();
            }
        }

        /// <summary>
        /// A pending rebuild on the wrapped object counts as a change even with an empty buffer.
        /// </summary>
        protected override bool HasAccumulatedChangesOverride()
        {
            return offsetX != null
                   || offsetY != null
                   || stagger != null
                   || grid != null
                   || pullBack != null
                   || isConstrainArea != null
                   || defaultViaPadClearance != null
                   || original.NeedRebuild;
        }

        private readonly PcbViaStitchingDataObject original;
        /// <summary>
        /// Null means no pending change; a value differed from the wrapped object when it was
        /// assigned.
        /// </summary>
        private int? offsetX;
        private int? offsetY;
        private bool? stagger;
        private int? grid;
        private int? defaultViaPadClearance;
        private int? pullBack;
        private bool? isConstrainArea;
    }
}
