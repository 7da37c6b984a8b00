/*
 * Deletes a blanket by first running a blanket disconnect with four empty ids, so its connectivity
 * is cleared before the object is removed.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteBlanket : DeleteObject
{
    public DeleteBlanket(Layer2Id blanketId) : base(blanketId) { }

    public override void Execute(ModelEditHandler editHandler)
    {
        var obj = editHandler.GetObject(ObjectId);
        switch (obj)
        {
            case Blanket:
                new BlanketDisconnect(ObjectId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty)
                    .Execute(editHandler);
                base.Execute(editHandler);
                break;
            // Other data objects under this id are deleted without any disconnect step, while any
            // other type, or no object at all, leaves the model untouched.
            case SchematicDataObject:
                base.Execute(editHandler);
                break;
        }
    }
}
