/*
 * Version-4 library save handler that brackets the export of a library object (ID 33). Code 9,
 * before export, calls TransferComponentsPrimitivesBackFromEditor, and code 10, after export,
 * calls TransferComponentsPrimitivesToEditor. Any other code returns false, as does a null event
 * or an event whose data object is missing, unowned, of another ID or not owned by an ISchLib.
 */
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;
using Melnotro.Sch.DataModel.EngineObjects;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  public class SchLibraryV4SaveEventHandler : SchDataModelEventHandlerBase
  {
    public SchLibraryV4SaveEventHandler(bool provideStatus)
      : base(provideStatus)
    {
    }

    public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
    {
      if (argEvent == null)
        return false;
      switch (argCode)
      {
        case 9:
          return HandleDataObjectBeforeExportEvent(argEvent);
        case 10:
          return HandleDataObjectAfterExportEvent(argEvent);
        default:
          return false;
      }
    }

    /// <summary>
    /// Checks run in order: event type, data object, owner, ID 33, then ISchLib. The first failure
    /// returns false without touching the library.
    /// </summary>
    private static bool HandleDataObjectBeforeExportEvent(ISchDataEvent argEvent)
    {
      if (!(argEvent is ISchDataDataObjectImportExportEvent objectImportExportEvent))
        return false;
      ISchDataObject dataObject = objectImportExportEvent.GetDataObject();
      if (dataObject == null)
        return false;
      ISch_BasicContainer owner = dataObject.GetOwner();
      if (owner == null)
        return false;
      int objectId = (int) dataObject.GetObjectID();
      if (objectId != 33)
        return false;
      if (!(owner is ISchLib schLib))
        return false;
      schLib.TransferComponentsPrimitivesBackFromEditor();
      return true;
    }

    /// <summary>
    /// Runs the same checks as the before-export step and differs only in the transfer direction.
    /// </summary>
    private static bool HandleDataObjectAfterExportEvent(ISchDataEvent argEvent)
    {
      if (!(argEvent is ISchDataDataObjectImportExportEvent objectImportExportEvent))
        return false;
      ISchDataObject dataObject = objectImportExportEvent.GetDataObject();
      if (dataObject == null)
        return false;
      ISch_BasicContainer owner = dataObject.GetOwner();
      if (owner == null)
        return false;
      int objectId = (int) dataObject.GetObjectID();
      if (objectId != 33)
        return false;
      if (!(owner is ISchLib schLib))
        return false;
      schLib.TransferComponentsPrimitivesToEditor();
      return true;
    }
  }
}
