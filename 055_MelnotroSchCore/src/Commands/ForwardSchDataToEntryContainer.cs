/*
 * Copies data from a graphical object's data object onto the core entry container or entry with
 * the given id. The data object is pulled out in the constructor. If the graphical object is not a
 * data owner, or its data is not a container, the field is null and Execute does nothing.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Commands;

public class ForwardSchDataToEntryContainer : Command
{
    private readonly Layer2Id guid;
    private readonly ISchDataContainer schDataObject;

    public ForwardSchDataToEntryContainer(Layer2Id guid, IGraphicalObject graphicalObject)
    {
        this.guid = guid;
        schDataObject = (graphicalObject as IDataObjectOwner)?.GetDataObject() as ISchDataContainer;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        var coreObject = editHandler.GetObject(guid);
        // Container and entry each need their matching data interface. A mismatch on either side
        // is skipped without error.
        if (coreObject is EntryContainer container)
        {
            if (schDataObject is ISchDataRectangularEntryContainer dataContainer)
            {
                container.UpdateFromSchData(dataContainer);
            }
        }
        else if (coreObject is BasicEntry entry)
        {
            if (schDataObject is ISchDataBasicEntry entryData)
            {
                entry.UpdateFromSchData(entryData);
            }
        }
    }
}
