/*
 * Maps each health check id to a trait that creates the check, gives its description, turns its
 * records into representations and says whether they can be fixed. The constructor builds the
 * whole table once for one board and one product feature set, and Get looks ids up in it
 * afterwards. The three private trait kinds share one shape: they return or invoke what they were
 * given. They differ only in base class: HealthCheckTraitPrimitive, HealthCheckTraitPinPair or
 * HealthCheckTraitBase.
 */
using System;
using System.Collections.Generic;
using Melnotro.HealthChecker.Converters;
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;
using RT_ProductFeatureInterfaces;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Knows each health check of the board by its id: how to create it, how it is described,
    /// how its records are shown, and how to navigate to them.
    /// </summary>
    public class HealthCheckTraitProvider : IHealthCheckTraitProvider
    {
        /// <summary>
        /// Filled only in the constructor and never changed afterwards; an id missing from it has
        /// no trait.
        /// </summary>
        private readonly Dictionary<THealthCheckId, IHealthCheckTypeTrait> traits;

        public HealthCheckTraitProvider(IProductFeatures argProductFeatures, IPCB_Board argBoard)
        {
            // Curried factory: given a description string, it returns a converter factory bound to
            // this board, so each primitive check's records carry that check's own string.
            Func<string, Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation>> primitive =
                prefix => record => new HealthCheckBasePrimitiveRecordConverter(record, argBoard, prefix);
            // Each entry uses one string both as the description and as the converter prefix. Only
            // the designator and rotation checks pass true for fixable. The collection initializer
            // calls Add, so a repeated id would throw while the constructor runs.
            traits = new Dictionary<THealthCheckId, IHealthCheckTypeTrait>
            {
                { THealthCheckId.eHC_ZeroAreaShapes, new PrimitiveTrait(argProductFeatures, argBoard, () => new ZeroAreaRegionsCheck(), Strings.ZeroAreaRegions, primitive(Strings.ZeroAreaRegions)) },
                { THealthCheckId.eHC_DuplicatedComponentDesignators, new PrimitiveTrait(argProductFeatures, argBoard, () => new DuplicatedComponentDesignatorsCheck(), Strings.DuplicatedComponentDesignators, primitive(Strings.DuplicatedComponentDesignators), true) },
                { THealthCheckId.eHC_360degreesAngles, new PrimitiveTrait(argProductFeatures, argBoard, () => new Rotation360Check(), Strings.Rotation360, primitive(Strings.Rotation360), true) },
                { THealthCheckId.eHC_ComponentOnNonSignalLayer, new PrimitiveTrait(argProductFeatures, argBoard, () => new ComponentOnNonSignalLayerCheck(), Strings.ComponentOnNonSignalLayer, primitive(Strings.ComponentOnNonSignalLayer)) },
                { THealthCheckId.eHC_ReferencePointOutsideArea, new PrimitiveTrait(argProductFeatures, argBoard, () => new ReferencePointOutsideAreaCheck(), Strings.ReferencePointOutsideArea, primitive(Strings.ReferencePointOutsideArea)) },
                { THealthCheckId.eHC_HoleLengthLessSize, new PrimitiveTrait(argProductFeatures, argBoard, () => new PadHoleLengthCheck(), Strings.HoleLengthLessSize, primitive(Strings.HoleLengthLessSize)) },
                { THealthCheckId.eHC_PanelizedPcbStackDispute, new PrimitiveTrait(argProductFeatures, argBoard, () => new PanelizedAndBoardStacksInconsistencyCheck(), Strings.PanelizedPcbStackDispute, primitive(Strings.PanelizedPcbStackDispute)) },
                { THealthCheckId.ViaNoDrillSpan, new PrimitiveTrait(argProductFeatures, argBoard, () => new ViaNoDrillSpanCheck(), Strings.ViaNoDrillSpan, primitive(Strings.ViaNoDrillSpan)) },
                { THealthCheckId.eHC_PinPairBroken, new PinPairTrait(argProductFeatures, argBoard, () => new BrokenXSignalsCheck(), Strings.PinPairBroken, record => new HealthCheckXSignalRecordConverter(record, argBoard, Strings.PinPairBroken)) },
                { THealthCheckId.eHC_RuleBroken, new BoardTrait(argProductFeatures, argBoard, () => new BrokenRuleCheck(), Strings.RuleBroken, record => new HealthCheckRuleRecordConverter(record, argBoard, Strings.RuleBroken)) },
                { THealthCheckId.eHC_LayerIndicesDispute, new BoardTrait(argProductFeatures, argBoard, () => new LayerIndicesDisorderCheck(), Strings.LayerIndicesDispute, record => new HealthCheckBoolStubRecordConverter(record, argBoard, Strings.LayerIndicesDispute)) },
            };
        }

        /// <summary>
        /// Null for an id whose check this board does not have.
        /// </summary>
        public IHealthCheckTypeTrait Get(THealthCheckId argHealthCheckId)
        {
            // Uses TryGetValue rather than the indexer, which throws KeyNotFoundException for a
            // missing id; on a miss, trait stays at its default.
            traits.TryGetValue(argHealthCheckId, out var trait);
            return trait;
        }

        /// <summary>
        /// Trait over HealthCheckTraitPrimitive whose overrides only return or invoke the values
        /// passed to its constructor.
        /// </summary>
        private sealed class PrimitiveTrait : HealthCheckTraitPrimitive
        {
            private readonly Func<IHealthCheck> create;
            private readonly string description;
            private readonly Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> representation;
            private readonly bool isFixable;

            public PrimitiveTrait(IProductFeatures argProductFeatures, IPCB_Board argBoard, Func<IHealthCheck> argCreate, string argDescription, Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> argRepresentation, bool argIsFixable = false)
                : base(argProductFeatures, argBoard)
            {
                create = argCreate;
                description = argDescription;
                representation = argRepresentation;
                isFixable = argIsFixable;
            }

            /// <summary>
            /// Calls the factory on every request, and the table's factories build a new check each
            /// time.
            /// </summary>
            public override IHealthCheck Create() => create();

            public override string GetHealthCheckDescription() => description;

            public override IPCB_HealthCheckRecordRepresentation GetHealthCheckRecordRepresentation(IPCB_HealthCheckRecord argHealthCheckRecord) => representation(argHealthCheckRecord);

            /// <summary>
            /// False unless the table entry passed true.
            /// </summary>
            public override bool IsFixable() => isFixable;
        }

        /// <summary>
        /// Same pattern over HealthCheckTraitPinPair, without a fixable flag; the table uses it
        /// only for the broken pin pair check with the XSignal converter.
        /// </summary>
        private sealed class PinPairTrait : HealthCheckTraitPinPair
        {
            private readonly Func<IHealthCheck> create;
            private readonly string description;
            private readonly Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> representation;

            public PinPairTrait(IProductFeatures argProductFeatures, IPCB_Board argBoard, Func<IHealthCheck> argCreate, string argDescription, Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> argRepresentation)
                : base(argProductFeatures, argBoard)
            {
                create = argCreate;
                description = argDescription;
                representation = argRepresentation;
            }

            public override IHealthCheck Create() => create();

            public override string GetHealthCheckDescription() => description;

            /// <summary>
            /// Builds a new converter for each record through the delegate from the table.
            /// </summary>
            public override IPCB_HealthCheckRecordRepresentation GetHealthCheckRecordRepresentation(IPCB_HealthCheckRecord argHealthCheckRecord) => representation(argHealthCheckRecord);
        }

        /// <summary>
        /// Same pattern over HealthCheckTraitBase; the table uses it for the broken rule and layer
        /// index checks, each with its own converter.
        /// </summary>
        private sealed class BoardTrait : HealthCheckTraitBase
        {
            private readonly Func<IHealthCheck> create;
            private readonly string description;
            private readonly Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> representation;

            public BoardTrait(IProductFeatures argProductFeatures, IPCB_Board argBoard, Func<IHealthCheck> argCreate, string argDescription, Func<IPCB_HealthCheckRecord, IPCB_HealthCheckRecordRepresentation> argRepresentation)
                : base(argProductFeatures, argBoard)
            {
                create = argCreate;
                description = argDescription;
                representation = argRepresentation;
            }

            public override IHealthCheck Create() => create();

            public override string GetHealthCheckDescription() => description;

            public override IPCB_HealthCheckRecordRepresentation GetHealthCheckRecordRepresentation(IPCB_HealthCheckRecord argHealthCheckRecord) => representation(argHealthCheckRecord);
        }
    }
}
