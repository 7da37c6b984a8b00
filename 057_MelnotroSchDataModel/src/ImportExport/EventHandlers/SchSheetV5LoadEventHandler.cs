/*
 * During version 5 loading, gives each component a configurator name when one is needed. Its
 * library data is converted only when it has no design item ID; other contained objects are
 * ignored.
 */
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
	public class SchSheetV5LoadEventHandler : SchDocumentV5LoadEventHandler
	{
      public SchSheetV5LoadEventHandler(bool provideStatus) : base(provideStatus)
      {
      }

      protected override void ProcessComponent(SchContainedObject containedObject, int minorVersion)
      {
         if (containedObject is ISchComponent sch_component)
         {
            sch_component.AddConfiguratorNameIfNecessary();

            if (string.IsNullOrEmpty(sch_component.GetState_DesignItemId()))
               sch_component.ConvertLibraryData_OldToNew();
         }
      }
   }
}
