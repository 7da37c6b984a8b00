/*
 * The harness layout drawing document type: it inherits the three connection sets from
 * SchHarnessDocument and adds only its object id and a factory. Create constructs the document and
 * runs Init before returning it. CreateInstance casts the data object and goes through Create, so
 * duplicates are built the same way.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{

    public class SchHarnessLayoutDrawing : SchHarnessDocument, ISchHarnessLayoutDrawing
    {
        protected SchHarnessLayoutDrawing( SchDataHarnessLayoutDrawing dataObject )
            : base( dataObject )
        { }

        public static SchHarnessLayoutDrawing Create( SchDataHarnessLayoutDrawing dataObject )
        {
            var schHarnessLayoutDrawing = new SchHarnessLayoutDrawing( dataObject );
            schHarnessLayoutDrawing.Init();

            return schHarnessLayoutDrawing;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessLayoutDrawing );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessLayoutDrawing;
    }
}
