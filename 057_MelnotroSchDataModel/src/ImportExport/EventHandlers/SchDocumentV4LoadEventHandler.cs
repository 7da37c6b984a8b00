/*
 * Base for version-4 load handlers, adding two helpers to the destroying-event helper. One builds
 * an engine object for a data object that is being created. The other copies a component's
 * remaining display modes into a 16-bit state field.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;
using SCHInterfaces;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.EngineObjects;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  public abstract class SchDocumentV4LoadEventHandler : SchDataModelEventHandlerBase
  {
    protected SchDocumentV4LoadEventHandler(bool provideStatus)
      : base(provideStatus)
    {
    }

    protected static bool HandleDataObjectCreatingEvent(ISchDataDataObjectCreatingEvent argEvent)
    {
      if (argEvent == null)
        return false;
      // The factory result must be a SchBasicContainer. The container's data object, not the
      // container itself, is handed back through the event.
      var containar = (SchBasicContainer)ObjectsFactory.Instance.CreateObjectByBinaryFileCode( argEvent.GetBinCode());
      ISchDataObject dataObject = containar.GetDataObject();
      argEvent.SetDataObject(dataObject);

      return true;
    }

    protected static void HandleComponentDataObjectAfterImportEvent(ISchComponent schComponent)
    {
      Bits bits = new Bits();
      schComponent.PurgeUnusedDisplayModes((IBits)bits);
      schComponent.SetState_LongGeneralField2(0);
      schComponent.SetState_GeneralField2((ushort)0);
      // GeneralField2 is zeroed first, then bit i is set for each set bit i of the purge result;
      // for example, bits 0 and 2 give 5. Only indices 0 to 15 fit in the 16-bit field.
      for (int argBitIndex = 0; argBitIndex < bits.GetSize(); ++argBitIndex)
      {
        if (bits.GetBit(argBitIndex))
          schComponent.SetState_GeneralField2((ushort)((uint)schComponent.GetState_GeneralField2() | 1U << argBitIndex));
      }
    }
  }
}
