/*
 * Deletes a net label by first running a net label disconnect with an empty id, then the plain
 * object delete. Ids that do not name a net label are ignored.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteNetLabel : DeleteObject
{
    public DeleteNetLabel(Layer2Id netLabelId) : base(netLabelId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is NetLabel)
        {
            new NetLabelDisconnect(ObjectId, Layer2Id.Empty).Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
