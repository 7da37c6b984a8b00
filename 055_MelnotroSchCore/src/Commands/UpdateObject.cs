/*
 * Command that writes a schematic object back through the add-or-update call, behaving the same as
 * AddObject.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands;

public class UpdateObject : Command
{
    private readonly SchematicObject schObject;

    public UpdateObject(SchematicObject schObject)
    {
        this.schObject = schObject;
    }

    public override void Execute(ModelEditHandler editHandler) => editHandler.AddOrUpdateObject(schObject);
}
