/*
 * Command that passes one schematic object to the edit handler's add-or-update call, so the same
 * command covers both inserting and replacing it.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands;

public class AddObject : Command
{
    private readonly SchematicObject schObject;

    public AddObject(SchematicObject schObject)
    {
        this.schObject = schObject;
    }

    public override void Execute(ModelEditHandler editHandler) =>
        editHandler.AddOrUpdateObject(schObject);
}
