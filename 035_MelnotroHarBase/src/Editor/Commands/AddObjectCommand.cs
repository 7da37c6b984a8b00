/*
 * A command that, when run, passes its stored object to ModelEditHandler.AddOrUpdateObject, which
 * records it as added or replaces the pending new version.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Editor.Commands
{
    public class AddObjectCommand : Command
    {
        private PlaceableObject PlaceableObject { get; }

        public AddObjectCommand(PlaceableObject placeableObject)
        {
            this.PlaceableObject = placeableObject;
        }

        public override void Execute(ModelEditHandler modelEditHandler)
        {
            modelEditHandler.AddOrUpdateObject(this.PlaceableObject);
        }
    }
}
