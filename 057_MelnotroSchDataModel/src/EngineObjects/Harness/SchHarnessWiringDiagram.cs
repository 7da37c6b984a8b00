/*
 * The harness wiring diagram document type: like the layout drawing, it inherits the bus, wire and
 * harness-wire connection sets from SchHarnessDocument and adds only its object id and a factory.
 * Create runs Init on the new document before returning it, and CreateInstance goes through Create
 * with the data object cast to the diagram type.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{

    public class SchHarnessWiringDiagram : SchHarnessDocument, ISchHarnessWiringDiagram
    {
        protected SchHarnessWiringDiagram( SchDataHarnessWiringDiagram dataObject )
            : base( dataObject )
        { }

        public static SchHarnessWiringDiagram Create( SchDataHarnessWiringDiagram dataObject )
        {
            var schHarnessLayoutDrawing = new SchHarnessWiringDiagram( dataObject );
            schHarnessLayoutDrawing.Init();

            return schHarnessLayoutDrawing;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessWiringDiagram );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessWiringDiagram;
    }
}
