/*
 * A handler that declines every event by returning false and ignores all status calls.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public class SchDocumentEmptyLoadEventHandler : IDataModelEventHandler
    {
        public bool HandleEvent(int code, ISchDataEvent argEvent) => false;

        public void InitializeStatus(string info, int totalCount)
        {
        }

        public void UpdateStatus(int increment)
        {
        }

        public void FinalizeStatus()
        {
        }
    }
}
