/*
 * Handles sheet events raised while saving in version 4 format. Code 11 fills the auto-junction
 * list through the base class. Code 14 makes an export clone of a component. The clone is a
 * replicate moved to the origin, with mirroring undone and a rotation applied, so the source
 * component's own transforms are left alone.
 */
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
	public class SchSheetV4SaveEventHandler : SchSheetSaveEventHandler
	{
      public SchSheetV4SaveEventHandler(bool provideStatus) : base(provideStatus)
      {
      }

      public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
      {
         if (argEvent == null)
            return false;

         switch (argCode)
         {
            case 11:
               return HandleFillAutoJunctionListEvent(argEvent as ISchDataFillAutoJunctionListEvent);

            case 14:
               return HandleDataObjectCloneForExportEvent(argEvent as ISchDataDataObjectCloneForExportEvent);
         }
         return false;
      }

      private static bool HandleDataObjectCloneForExportEvent(ISchDataDataObjectCloneForExportEvent argEvent)
      {
         if ((!((argEvent != null ? argEvent.GetSourceDataObject()?.GetOwner() : null) is ISchComponent SchComponent)))
         {
            return false;
         }
         if ((!(SchComponent.I_Replicate_ForgetOriginal() is ISchComponent SchComponent2)))
         {
            return false;
         }
         SchComponent2.MoveToXY(0, 0);
         if (SchComponent2.GetState_IsMirrored())
         {
            // Mirroring happens after the move, so it pivots on the origin location.
            SchComponent2.Mirror(SchComponent2.GetState_Location());
         }
         Rt_Schematic.TRotationBy90 state_Orientation = SchComponent2.GetState_Orientation();
         if (state_Orientation != Rt_Schematic.TRotationBy90.SCH_TR90_NONE)
         {
            // The rotation passed in is the Mirror() of the stored orientation, applied around the
            // replicate's location.
            SchComponent2.RotateBy90(SchComponent2.GetState_Location(), state_Orientation.Mirror());
         }
         // If the replicate is not an IDataObjectOwner, a null destination is set and the handler
         // still returns true.
         argEvent.SetDestinationDataObject((SchComponent2 as IDataObjectOwner)?.GetDataObject());
         return true;
      }
   }
}
