/*
 * Shared base for the event handlers that take a status flag. Subclasses supply HandleEvent and
 * can reuse a helper that detaches the data object carried by a destroying event.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  public abstract class SchDataModelEventHandlerBase : IDataModelEventHandler
  {
    private readonly bool provideStatus;

    public abstract bool HandleEvent(int argCode, ISchDataEvent argEvent);

    protected SchDataModelEventHandlerBase(bool provideStatus) => this.provideStatus = provideStatus;

    public void InitializeStatus(string argInfo, int argTotalCount)
    {
      _ = this.provideStatus;
    }

    public void UpdateStatus(int argIncrement)
    {
      _ = this.provideStatus;
    }

    public void FinalizeStatus()
    {
      _ = this.provideStatus;
    }

    /// <summary>
    /// Returns true only when the event held a data object before it was cleared. The object is set
    /// to null in both cases, and a null event returns false.
    /// </summary>
    protected static bool HandleDataObjectDestroyingEvent(
      ISchDataDataObjectDestroyingEvent argEvent)
    {
      if (argEvent == null)
        return false;
      bool flag = argEvent.GetDataObject() != null;
      argEvent.SetDataObject(null);
      return flag;
    }
  }
}
