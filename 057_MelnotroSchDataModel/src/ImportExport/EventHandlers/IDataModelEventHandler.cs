// The data model's contract for the handler that an import or export hands each event to, with the status calls of a long run.
using Melnotro.Sch.DataModel.Events.Interfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public interface IDataModelEventHandler
    {
        bool HandleEvent(int argCode, ISchDataEvent argEvent);
        void InitializeStatus(string argInfo, int argTotalCount);
        void UpdateStatus(int argIncrement);
        void FinalizeStatus();
    }
}
