/*
 * Lets a schematic object edit its geometry on a replica of the underlying graphical object,
 * leaving the source object untouched until ApplyChangesToSchData restores it from the replica.
 * MoveBy, Mirror and Rotate all go through GetObjectCopy, which creates the replica lazily and
 * caches it, and then call UpdateLocation to refresh Location from the replica's data object. When
 * no replica exists, Location is read from SchData instead. SetSchData discards the cached
 * replica, so the next edit starts from the new data.
 */
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_SchDataModel;
using SCHInterfaces;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
  public abstract class SchematicDataObject : SchematicObject
  {
    protected SchematicDataObject(Layer2Id id) : base(id) { }

    /// <summary>
    /// The field initializer leaves graphicalObject null, so a copy starts without a replica and
    /// its Location comes from SchData.
    /// </summary>
    protected SchematicDataObject(SchematicDataObject schematicDataObject) : base(schematicDataObject)
    {
      UpdateLocation();
    }

    public override void SetSchData(ISchDataGraphicalObject schData)
    {
      base.SetSchData(schData);
      // The cached replica was made from the previous data, so it is dropped and rebuilt on next
      // use.
      graphicalObject = null;
      UpdateLocation();
    }

    private IGraphicalObject graphicalObject = null;

    /// <summary>
    /// Creates the replica on first use from the owner of SchData and caches it; every edit until
    /// SetSchData works on this one replica.
    /// </summary>
    protected IGraphicalObject GetObjectCopy()
    {
      if(graphicalObject is null)
      {
        var original = ((ISchDataObject)SchData).GetOwner() as IGraphicalObject;
        graphicalObject = original.I_Replicate_SetOriginal() as IGraphicalObject;
      }
      return graphicalObject;
    }

    public override void MoveBy(int dx, int dy)
    {
      GetObjectCopy().MoveByXY(dx, dy);
      UpdateLocation();
    }

    public override void Mirror(Point axis)
    {
      GetObjectCopy().Mirror(axis.ToLocation());
      UpdateLocation();
    }

    public override void Rotate(Point centerPoint, TRotationBy90 rotation)
    {
      GetObjectCopy().RotateBy90(centerPoint.ToLocation(), rotation);
      UpdateLocation();
    }

    protected override void GetSnappingPoints(IHotSpotArray array)
    {
      var obj = GetObjectCopy();
      array.AddObjectHotSpots(obj);

      // The count covers the whole array, so entries already present before this call also skip
      // the fallback to non-electrical hot spots.
      if (array.GetState_Count() == 0)
      {
        HotSpotUtils.AddNonElectricalObjectToHotSpotsArray(obj, array);
      }
    }

    /// <summary>
    ///  Saves the changes made to the <see cref="graphicalObject"/> to the original object (see <see cref="GetObjectCopy"/>).
    /// </summary>
    public void ApplyChangesToSchData()
    {
      if (graphicalObject is null)
      {
        // No modifications have been made
        return;
      }

      var original = ((ISchDataObject)SchData).GetOwner() as IGraphicalObject;
      // The replica stays cached after the restore, so later edits continue from it and a further
      // call writes them back again.
      original.I_RestoreFromCopy(graphicalObject);
      
      UpdateLocation();
    }

    protected void UpdateLocation()
    {
      // Reads the location from the replica's data object when one exists, so Location reflects
      // edits not yet applied; otherwise it reads from SchData, and with neither it leaves
      // Location as is.
      var schData = (graphicalObject as IDataObjectOwner)?.GetDataObject() as ISchDataGraphicalObject ?? SchData;

      if (schData is not null)
      {
        Location = schData.GetLocation().ToPoint();
      }
    }

  }
}
