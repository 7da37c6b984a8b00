/*
 * Removes a directive object once a directive disconnect with two empty ids has run on it. If the
 * id names anything else, or nothing, the command does nothing.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteDirectiveObject : DeleteObject
{
    public DeleteDirectiveObject(Layer2Id directiveObjectId) : base(directiveObjectId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is DirectiveObject)
        {
            new DirectiveObjectDisconnect(ObjectId, Layer2Id.Empty, Layer2Id.Empty).Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
