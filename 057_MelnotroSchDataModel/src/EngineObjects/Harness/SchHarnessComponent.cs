/*
 * A schematic component in harness documents that keeps the harness logical signals attached to it
 * redrawn. After its own invalidation or a move, it scans the owner document for logical signals.
 * It invalidates each signal whose first or second connection holds this component's unique ID, so
 * the signal lines follow the component. Instances are built through Create, which runs Init, and
 * CreateInstance sends copies through the same factory.
 */
using System.Collections.Generic;

using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using RT_SchDataModel;

using rt_basic;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    internal class SchHarnessComponent : SchComponent, ISch_HarnessComponent, ISchHarnessComponent
    {
        protected SchHarnessComponent( SchDataComponent dataObject )
            : base( dataObject )
        { }

        public static SchHarnessComponent Create( SchDataHarnessComponent dataObject )
        {
            var schHarnessComponent = new SchHarnessComponent( dataObject );
            schHarnessComponent.Init();

            return schHarnessComponent;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessComponent );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessComponent;

        public ISch_Parameter GetState_SchParameterByName( string name )
            => GetState_ParameterByName( name ) as ISch_Parameter;

        public override void GraphicallyInvalidate()
        {
            base.GraphicallyInvalidate();

            InvalidateHarnessSignals();
        }

        public override void MoveByXY( int x, int y )
        {
            base.MoveByXY( x, y );

            InvalidateHarnessSignals();
        }

        private void InvalidateHarnessSignals()
        {
            // An exact-depth lookup of logical-signal objects only, in the owning document; each
            // signal stores the component IDs of its two ends as strings.
            IEnumerable<ISchHarnessLogicalSignal> harnessLogicalSignals = SchIterator.GetObjects<ISchHarnessLogicalSignal>(
                GetOwnerDocumentExt(),
                TLookupDepth.eExactDepth,
                TObjectId.eHarnessLogicalSignal);

            var strUniqueId = GetState_UniqueId();

            foreach (ISchHarnessLogicalSignal harnessLogicalSignal in harnessLogicalSignals)
            {
                // Plain string equality on unique IDs; a signal connected at both ends to this
                // component is still invalidated only once.
                if (strUniqueId == harnessLogicalSignal.GetState_Connection1Comp() ||
                    strUniqueId == harnessLogicalSignal.GetState_Connection2Comp())
                {
                    harnessLogicalSignal.GraphicallyInvalidate();
                }
            }
        }
    }
}
