/*
 * Stores an object id; on Execute, ModelEditHandler.DeleteObject drops a pending add, marks an
 * existing object deleted, or records nothing.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Editor.Commands
{
    public class DeleteObjectCommand : Command
    {
        private Layer2Id PlaceableObjectId { get; }

        public DeleteObjectCommand(Layer2Id placeableObjectId)
        {
            this.PlaceableObjectId = placeableObjectId;
        }

        public override void Execute(ModelEditHandler modelEditHandler)
        {
            modelEditHandler.DeleteObject(PlaceableObjectId);
        }
    }
}
