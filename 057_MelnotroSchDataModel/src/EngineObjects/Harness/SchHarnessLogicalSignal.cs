/*
 * A line object that links two harness component pins by name: each end is stored on the data
 * object as a component unique ID and a pin string. Location and corner are also read from the
 * data object. SchHarnessComponent compares these component IDs to decide which signals to redraw.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using rt_basic;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    internal class SchHarnessLogicalSignal : SchLine, ISchHarnessLogicalSignal
    {
        /// <summary>
        /// A typed reference captured once at construction, so the accessors need no cast on each
        /// call.
        /// </summary>
        private SchDataHarnessLogicalSignal DataObject { get; }

        protected SchHarnessLogicalSignal( SchDataHarnessLogicalSignal dataObject )
            : base( dataObject )
        {
            // If no data object is passed, this falls back to the one the base constructor holds,
            // cast to the signal type.
            DataObject = dataObject ?? ( ( SchContainer ) this ).DataObject as SchDataHarnessLogicalSignal;
        }

        public static SchHarnessLogicalSignal Create( SchDataHarnessLogicalSignal dataObject )
        {
            var schHarnessLogicalSignal = new SchHarnessLogicalSignal( dataObject );
            schHarnessLogicalSignal.Init();

            return schHarnessLogicalSignal;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessLogicalSignal );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessLogicalSignal;

        public string GetState_Connection1Comp()
            => DataObject.Connection1Comp;

        public string GetState_Connection2Comp()
            => DataObject.Connection2Comp;

        public string GetState_Connection1Pin()
            => DataObject.Connection1Pin;

        public string GetState_Connection2Pin()
            => DataObject.Connection2Pin;

        /// <summary>
        /// The component and the pin of an end are always set together through the data object.
        /// </summary>
        public void SetState_Connection1( string comp, string pin )
        {
            DataObject.SetConnection1( comp, pin );
        }

        public void SetState_Connection2( string comp, string pin )
        {
            DataObject.SetConnection2( comp, pin );
        }

        public override TLocation GetState_Location()
            => DataObject.GetLocation();

        public override TLocation GetState_Corner()
            => DataObject.GetCorner();
    }
}
