/*
 * Rebuilds the junctions tied to a part's pins. It finds the part and the component data of its
 * owning object, keeps the pins that belong to the current part and display mode, and maps them to
 * core objects. For each pin it then updates the existing junction found by pin id, keeping that
 * junction's id and owner connector, or adds a new junction.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

internal class UpdatePinsForReroute : Command
{
    private readonly Layer2Id partId;

    public UpdatePinsForReroute(Layer2Id partId)
    {
        this.partId = partId;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        var part = editHandler.GetObject(partId) as Part;
        var partData = part?.SchData;
        if (partData == null)
        {
            return;
        }

        // The owner must expose a data object that is a component. Otherwise there is no current
        // part or display mode to filter by, and the command returns.
        var componentData =
            (editHandler.GetObject(partData.OwnerPartId)?.SchData as ISchDataDataObjectBasedOwnerSch)?
            .GetDataObject() as ISchDataComponent;

        if (componentData == null)
        {
            return;
        }

        // A pin qualifies when its owner part id matches the component's current part or is 0, it
        // is visible or carries a hidden net name, and its display mode matches the component's
        // display mode.
        var pinCoreObjects = partData.GetPins<ISchDataPin>().Where(x =>
                (x.GetOwnerPartId() == componentData.GetCurrentPartID() || x.GetOwnerPartId() == 0) &&
                (!x.GetIsHidden() || x.GetHiddenNetName() != null) &&
                x.GetOwnerPartDisplayMode() == componentData.GetDisplayMode())
            .Select(x => editHandler.GetObject(x.GetObjectGuId())).Where(x => x != null)
            .ToList();

        foreach (var pin in pinCoreObjects.OfType<PinBase>())
        {
            // If there is a junction on the pin, update its location to its current connection point,
            // otherwise create a new junction
            var oldJunction = part.GetCoreConnectionPoints().FirstOrDefault(j => j.PinId == pin.Id);
            var newJunction = pin.ToJunction();
            if (oldJunction != null)
            {
                // Copying the id and owner connector makes the update replace the old junction
                // rather than adding a second one for the same pin.
                newJunction.OwnerConnectorId = oldJunction.OwnerConnectorId;
                newJunction.Id = oldJunction.Id;
                editHandler.UpdateObject(newJunction);
            }
            else
            {
                editHandler.AddObject(newJunction);
            }
        }
    }
}
