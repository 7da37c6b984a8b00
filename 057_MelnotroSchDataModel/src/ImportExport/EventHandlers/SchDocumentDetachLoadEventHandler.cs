/*
 * Handles only after-import-document events (code 5) by clearing the owner of every data object in
 * the event's additional list, then in its base list. Any other code, a null event, or an event
 * not implementing ISchDataAfterImportDocumentEvent returns false, and the status callbacks do
 * nothing.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public class SchDocumentDetachLoadEventHandler : IDataModelEventHandler
    {
        public bool HandleEvent(int code, ISchDataEvent argEvent)
        {
            if (argEvent == null || code != 5)
                return false;
            return HandleAfterImportDocumentEvent(argEvent);
        }

        private static bool HandleAfterImportDocumentEvent(ISchDataEvent argEvent)
        {
            if (!(argEvent is ISchDataAfterImportDocumentEvent importDocumentEvent))
                return false;
            ProcessDataObjectList(importDocumentEvent.GetAdditionalDataObjectList());
            ProcessDataObjectList(importDocumentEvent.GetBaseDataObjectList());
            // Returns true even when one or both lists are null.
            return true;
        }

        private static void ProcessDataObjectList(ISchDataObjectList dataObjectList)
        {
            if (dataObjectList == null)
                return;
            // Walks from the last index down to 0, and null entries are skipped.
            for (int index = dataObjectList.Count() - 1; index >= 0; --index)
            {
                var dataObject = dataObjectList.Get(index);
                dataObject?.SetOwner(null);
            }
        }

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
