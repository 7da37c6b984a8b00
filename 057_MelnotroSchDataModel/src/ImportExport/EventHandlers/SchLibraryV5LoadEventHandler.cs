/*
 * Version-5 library load handler whose component hook adds a configurator name when needed. For
 * older minor versions it also applies default parameter offsets.
 */
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.EngineObjects;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
  internal class SchLibraryV5LoadEventHandler : SchDocumentV5LoadEventHandler
  {
    public SchLibraryV5LoadEventHandler(bool provideStatus)
      : base(provideStatus)
    {
    }

    protected override void ProcessComponent(
      SchContainedObject containedObject,
      int minorVersion)
    {
      if (!(containedObject is ISchComponent schComponent))
        return;
      schComponent.AddConfiguratorNameIfNecessary();
      // Minor version 0 or lower gets both steps, while 1 and above gets only the configurator
      // name.
      if (minorVersion >= 1)
        return;
      schComponent.OffsetParameters_Default();
    }
  }
}
