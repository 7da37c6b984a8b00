/*
 * Disconnects a part base and then deletes it. Unlike its subclasses, this command does not check
 * the object's type before running.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeletePartBase : DeleteObject
{
    public DeletePartBase(Layer2Id partBaseId) : base(partBaseId) { }

    public override void Execute(ModelEditHandler editHandler)
    {
        new PartBaseDisconnect(ObjectId).Execute(editHandler);
        base.Execute(editHandler);
    }
}
