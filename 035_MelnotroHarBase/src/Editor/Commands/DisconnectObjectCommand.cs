/*
 * Abstract base for disconnect commands; it only keeps the core canvas object id for subclasses.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Editor.Commands
{
    public abstract class DisconnectObjectCommand : Command
    {
        protected Layer2Id CoreCanvasObjectId { get; }

        protected DisconnectObjectCommand(Layer2Id coreCanvasObjectId) { this.CoreCanvasObjectId = coreCanvasObjectId; }
    }
}
