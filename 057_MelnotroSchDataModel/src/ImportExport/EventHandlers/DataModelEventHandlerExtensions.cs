/*
 * Lets a caller ask any event handler whether it responds to after-import-document events. It
 * sends the handler code 5 with a fixed probe event and returns the handler's own answer.
 */
using RT_SchDataModel;
using Rt_Schematic;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Objects;
namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  public static class DataModelEventHandlerExtensions
  {
    /// <summary>
    /// One probe instance is built once and reused by every call. It wraps a sheet created with
    /// object ID 32 and two empty object lists.
    /// </summary>
    private static readonly SchDataAfterImportDocumentEvent AfterImportDocumentEvent = new SchDataAfterImportDocumentEvent(new SchDataSheet(null, (TObjectId) 32),  new SchDataObjectList(),  new SchDataObjectList());
    public static bool SupportsAfterImportDocumentEvent(this IDataModelEventHandler eventHandler)
    {
      return eventHandler.HandleEvent(5, DataModelEventHandlerExtensions.AfterImportDocumentEvent);
    }
  }
}
