/*
 * Base for schematic canvas objects that hold a graphical data record, take their location from it
 * and can snap to a grid. Setting the record moves the object to the record's location. Grid
 * alignment collects snapping points (by default only the location), asks the hot-spot helper for
 * the offset to the best grid position, and moves the object by that offset.
 */
using System;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;


namespace Melnotro.Sch.Core.Design;

public abstract class SchematicObject : CoreCanvasObject, IHasSchData
{
    public ISchDataGraphicalObject SchData { get; private set; }

    protected SchematicObject(Layer2Id id) : base(id)
    {

    }

    protected SchematicObject(SchematicObject schematicObject) : base(schematicObject)
    {
        //No need for full deep copy, since it's readOnly
        SchData = schematicObject.SchData;
    }

    /// <summary>
    /// The owner is taken as the schematic; the result is null when the owner is not SchematicData.
    /// </summary>
    protected override SchematicData GetSchematic() => OwnerObject as SchematicData;

    public ISchDataGraphicalObject GetSchData() => SchData;

    public virtual void SetSchData(ISchDataGraphicalObject schData)
    {
        SchData = schData;

        // The location is overwritten from the record every time a record is set.
        Location = schData.GetLocation().ToPoint();
    }


	/// <summary>
	/// This method is to align (snap) an object to grid
	/// </summary>
	/// <param name="gridSize"> Grid Size </param>
	public override void AlignToGrid(int gridSize)
	{
		// Zero is rejected as well as negative sizes.
		if (gridSize <= 0)
		{
			throw new ArgumentException("Negative grid size");
		}

		SCHInterfaces.IHotSpotArray hotSpots = HotSpotArrayFactory.Instance.CreateHotSpotArray();
        GetSnappingPoints(hotSpots);

		rt_basic.TLocation offset = HotSpotUtils.GetOffset_ForBestGrid(hotSpots, false, 0, true, gridSize);

		// A zero offset means the object is already on grid, so MoveBy is skipped.
		if (offset.X != 0 || offset.Y != 0)
		{
			MoveBy(offset.X, offset.Y);
		}
	}

    /// <summary>
    /// Subclasses may override this to add more points; the default adds only the current location,
    /// so alignment snaps that point.
    /// </summary>
    protected virtual void GetSnappingPoints(SCHInterfaces.IHotSpotArray array)
    {
        array.AddSingleLocation(Location.ToLocation());
    }

    public bool HasSchDataModel() => SchData != null;
}
