/*
 * Deletes a part in two disconnect stages: a part disconnect with an empty id, then the part-base
 * path's own disconnect before removal. Ids that do not name a part are ignored.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeletePart : DeletePartBase
{
    public DeletePart(Layer2Id partId) : base(partId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is Part)
        {
            new PartDisconnect(ObjectId, Layer2Id.Empty).Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
