/*
 * Version-4 library load handler that routes events by code. Code 6 creates engine objects, 7
 * detaches destroyed objects, 8 post-processes imported components and libraries, 12 attaches
 * simulation data to a component, and 13 moves an object to the corner of another object's visible
 * bounds. Each event is cast with as, so a code paired with the wrong event type yields null and a
 * false result, as does any unlisted code.
 */
using Basic;
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  internal class SchLibraryV4LoadEventHandler : SchDocumentV4LoadEventHandler
  {
    public SchLibraryV4LoadEventHandler(bool provideStatus)
      : base(provideStatus)
    {
    }

    public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
    {
      if (argEvent == null)
        return false;
      switch (argCode)
      {
        case 8:
          return HandleDataObjectAfterImportEvent(argEvent as ISchDataDataObjectImportExportEvent);
        case 6:
          return HandleDataObjectCreatingEvent(argEvent as ISchDataDataObjectCreatingEvent);
        case 7:
          return HandleDataObjectDestroyingEvent(argEvent as ISchDataDataObjectDestroyingEvent);
        case 12:
          return HandleAddComponentSimImplementationEvent(argEvent as ISchDataAddComponentSimImplementationEvent);
        case 13:
          return HandleDataObjectAlignEvent(argEvent as ISchDataDataObjectAlignEvent);
        default:
          return false;
      }
    }

    private static bool HandleDataObjectAfterImportEvent(
      ISchDataDataObjectImportExportEvent argEvent)
    {
      ISchDataObject dataObject = argEvent?.GetDataObject();
      // Only data objects whose owner is a SchContainedObject are post-processed, and the object
      // ID then picks the step.
      if (!(dataObject?.GetOwner() is SchContainedObject schContainedObject))
        return false;
      int objectId = (int) dataObject.GetObjectID();
      switch (objectId)
      {
        // For ID 26 the owner must be an ISchComponent. Its remaining display modes are recorded
        // in GeneralField2 before display mode 0 is set and SetState_xSizeySize is called.
        case 26:
          if (!(schContainedObject is ISchComponent schComponent))
            return false;
          HandleComponentDataObjectAfterImportEvent(schComponent);
          schComponent.SetState_DisplayMode((byte) 0);
          schComponent.SetState_xSizeySize();
          return true;
        case 33:
          if (!(schContainedObject is SchLib schLib))
            return false;
          // For ID 33 the library's data objects are filtered to ID 26, and each one whose owner
          // is an ISchComponent gets OffsetParameters_Default. Other objects are skipped, and the
          // result is still true.
          TObjectSet objectIdSet = new TObjectSet(new TObjectId[] { (TObjectId) 26 });
          SchDataLibraryIterator libraryIterator =
            new SchDataLibraryIterator((ISchDataLibrary) schLib.GetDataObject());
          libraryIterator.AddObjectIdFilter(objectIdSet);
          foreach (ISchDataObject schDataObject in libraryIterator)
          {
            if (schDataObject.GetOwner() is ISchComponent owner)
              owner.OffsetParameters_Default();
          }
          return true;
        default:
          return false;
      }
    }

    private static bool HandleAddComponentSimImplementationEvent(
      ISchDataAddComponentSimImplementationEvent argEvent)
    {
      ISchDataObject component = argEvent?.GetComponent();
      // Fails when the event, its component or the component's owner is missing or is not an
      // ISchComponent. Otherwise every simulation field of the event is forwarded unchanged.
      if (!(component?.GetOwner() is ISchComponent owner))
        return false;
      SchDataImporterExporterUtils.AddComponentSimulationImplementation(owner, argEvent.GetSimulationType(), argEvent.GetSimulationModel(), argEvent.GetSimulationFile(), argEvent.GetSimulationPins(), argEvent.GetSimulationNetlist(), argEvent.GetSimulationDefaults());
      return true;
    }

    private static bool HandleDataObjectAlignEvent(
      ISchDataDataObjectAlignEvent argEvent)
    {
      ISchDataObject dataObject = argEvent?.GetDataObject();
      // Both the moved object and the target must be owned by IGraphicalObject instances, or the
      // method returns false without moving anything.
      if (!(dataObject?.GetOwner() is IGraphicalObject owner))
        return false;
      ISchDataObject dataObjectOwner = argEvent.GetDataObjectOwner();
      if (!(dataObjectOwner?.GetOwner() is IGraphicalObject target))
        return false;
      // The moved object is placed at the Left and Top of the rectangle enclosing all of the
      // target's visible children.
      TCoordRect totalBoundingRect = new BrAllVisibleChildren(target).Calculate();
      owner.MoveToXY(totalBoundingRect.Left, totalBoundingRect.Top);
      return true;
    }
  }
}
