/*
 * Handles sheet events raised while saving in version 5 format. Code 9 runs the sheet's own
 * pre-export step, and code 11 fills the auto-junction list through the base class. Any other
 * code, a null event or a failed cast returns false.
 */
#region

using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Events.Interfaces;

#endregion

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
	public class SchSheetV5SaveEventHandler : SchSheetSaveEventHandler
	{
      public SchSheetV5SaveEventHandler(bool provideStatus) : base(provideStatus)
      {
      }

      public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
      {
         if (argEvent == null)
            return false;

         switch (argCode)
         {
            case 9:
               return HandleDataObjectBeforeExportEvent(argEvent as ISchDataDataObjectImportExportEvent);

            case 11:
               return HandleFillAutoJunctionListEvent(argEvent as ISchDataFillAutoJunctionListEvent);
         }
         return false;
      }

      /// <summary>
      /// Succeeds only when the event's data object is owned by an SchSheet; a null event, data
      /// object or owner gives false.
      /// </summary>
      private static bool HandleDataObjectBeforeExportEvent(ISchDataDataObjectImportExportEvent importExportEvent)
      {
         var owner = importExportEvent?.GetDataObject()?.GetOwner();
         if ((!(owner is SchSheet schSheet))) return false;
         
         schSheet.HandleBeforeExportV5();

         return true;
      }
   }
}
