/*
 * A pin subtype for harness documents that differs from SchPin in its object id and in creating
 * new instances through Create, which runs Init.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    public class SchHarnessPin : SchPin, ISchHarnessPin
    {
        protected SchHarnessPin( SchDataHarnessPin dataObject )
            : base( dataObject )
        { }

        public static SchHarnessPin Create( SchDataHarnessPin dataObject )
        {
            var schHarnessPin = new SchHarnessPin( dataObject );
            schHarnessPin.Init();

            return schHarnessPin;
        }

        /// <summary>
        /// Ignores the destination owner and calls Create with no data object, leaving what backs
        /// the new pin to the base constructor.
        /// </summary>
        protected override SchBasicContainer CreateInstanceByOwnerAnalysis( SchBasicContainer dstOwner )
            => Create( null );

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessPin );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessPin;
    }
}
