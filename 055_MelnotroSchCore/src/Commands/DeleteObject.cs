/*
 * Base delete command that stores the target id and removes it through the edit handler. The
 * subclasses in this namespace run a type-specific disconnect first and then call this.
 */
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteObject : Command
{
    protected Layer2Id ObjectId { get; }

    public DeleteObject(Layer2Id objectId)
    {
        ObjectId = objectId;
    }

    public override void Execute(ModelEditHandler editHandler) => editHandler.DeleteObject(ObjectId);
}
