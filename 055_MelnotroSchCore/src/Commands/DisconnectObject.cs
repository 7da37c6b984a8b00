/*
 * Abstract base for disconnect commands that holds the id of the object to disconnect.
 */
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public abstract class DisconnectObject : Command
{
    protected Layer2Id ObjectId { get; }

    protected DisconnectObject(Layer2Id objectId)
    {
        ObjectId = objectId;
    }
}
