/*
 * Version-5 library save handler for a library object (ID 33) whose owner is a SchLib. Code 9
 * calls TransferComponentsPrimitivesBackFromEditor before export, and code 10 calls
 * TransferComponentsPrimitivesToEditor after it. Unlike the version-4 save handler it requires the
 * concrete SchLib type, and events are cast with as, so a mismatched event type returns false.
 */
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public class SchLibraryV5SaveEventHandler : SchDataModelEventHandlerBase
    {
        public SchLibraryV5SaveEventHandler(bool provideStatus)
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
                    return HandleDataObjectBeforeExportEvent( argEvent as ISchDataDataObjectImportExportEvent);
                case 10:
                    return HandleDataObjectAfterExportEvent( argEvent as ISchDataDataObjectImportExportEvent);
                default:
                    return false;
            }
        }

        private static bool HandleDataObjectBeforeExportEvent(
            ISchDataDataObjectImportExportEvent argEvent)
        {
            // The null-conditional chain returns false in one test for a null event, a missing
            // data object or a missing owner.
            if (!(argEvent?.GetDataObject()?.GetOwner() is ISch_BasicContainer owner))
                return false;
            int objectId = (int) argEvent.GetDataObject().GetObjectID();
            if (objectId != 33)
                return false;
            // An owner that implements ISchLib but does not derive from SchLib is rejected here.
            if (!(owner is SchLib result))
                return false;
            result.TransferComponentsPrimitivesBackFromEditor();
            return true;
        }

        private static bool HandleDataObjectAfterExportEvent(
            ISchDataDataObjectImportExportEvent argEvent)
        {
            if (!(argEvent?.GetDataObject()?.GetOwner() is ISch_BasicContainer owner))
                return false;
            int objectId = (int) argEvent.GetDataObject().GetObjectID();
            if (objectId != 33)
                return false;
            if (!(owner is SchLib result))
                return false;
            result.TransferComponentsPrimitivesToEditor();
            return true;
        }
    }
}
