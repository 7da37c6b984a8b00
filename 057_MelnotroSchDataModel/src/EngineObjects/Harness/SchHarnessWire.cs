/*
 * A wire subtype for harness documents, created through Create (which runs Init), that reports its
 * own object id.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    internal class SchHarnessWire : SchWire, ISchHarnessWire
    {
        protected SchHarnessWire( SchDataHarnessWire dataObject )
            : base( dataObject )
        { }

        public static SchHarnessWire Create( SchDataHarnessWire dataObject )
        {
            var schHarnessWire = new SchHarnessWire( dataObject );
            schHarnessWire.Init();

            return schHarnessWire;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessWire );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessWire;

        /// <summary>
        /// Finds the designator by the parameter name "Designator" among the wire's parameters;
        /// what is returned when none exists is up to GetState_ParameterByName.
        /// </summary>
        public ISchParameter GetState_Designator()
            => GetState_ParameterByName( "Designator" );
    }
}
