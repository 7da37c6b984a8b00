/*
 * After a version-5 document import, wraps each imported data object in an engine object, applies
 * its data in Version5 format, and passes objects with ID 26 to a subclass hook. HandleEvent
 * accepts only code 5 with an ISchDataAfterImportDocumentEvent. The document's minor version and
 * the default unit system are read once per event and passed to every object, the additional list
 * first and then the base list.
 */
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Migration;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public abstract class SchDocumentV5LoadEventHandler : SchDataModelEventHandlerBase
    {
        protected SchDocumentV5LoadEventHandler(bool provideStatus)
            : base(provideStatus)
        {
        }

        public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
        {
            return argEvent != null && argCode == 5 &&
                   HandleAfterImportDocumentEvent(argEvent as ISchDataAfterImportDocumentEvent);
        }

        private bool HandleAfterImportDocumentEvent(ISchDataAfterImportDocumentEvent argEvent)
        {
            if (argEvent == null)
                return false;
            // Both values are fetched once, so every object in both lists sees the same minor
            // version and unit system.
            int minorVersion = argEvent.GetDocument().GetMinorVersion();
            TUnitSystem defaultUnitSystem = SchDataPreferences.Instance.GetDefaultUnitSystem();
            ProcessDataObjectList(argEvent.GetAdditionalDataObjectList(), minorVersion, defaultUnitSystem);
            ProcessDataObjectList(argEvent.GetBaseDataObjectList(), minorVersion, defaultUnitSystem);
            return true;
        }

        private void ProcessDataObjectList(
            ISchDataObjectList dataObjectList,
            int minorVersion,
            TUnitSystem unitSystem)
        {
            if (dataObjectList == null)
                return;
            // Iterates from the last index down. A null list is skipped, and null entries are
            // ignored in ProcessDataObject.
            for (int index = dataObjectList.Count() - 1; index >= 0; --index)
                ProcessDataObject(dataObjectList.Get(index), minorVersion, unitSystem);
        }

        private void ProcessDataObject(ISchDataObject dataObject, int minorVersion, TUnitSystem unitSystem)
        {
            if (dataObject == null)
                return;
            // Polylines are migrated before the engine object is created, so the wrapper applies
            // the migrated data.
            if (dataObject is ISchDataPolyline argDataObject)
                MigrationMinorV2.Fix(argDataObject);
            // The factory result must be a SchContainedObject, or the cast throws.
            SchContainedObject schObject = (SchContainedObject) ObjectsFactory.Instance.CreateObjectByDataObject(dataObject, unitSystem);
            schObject.ApplyDataObject(TFileFormatVersion.Version5);
            int objectId = (int) dataObject.GetObjectID();
            if (objectId != 26)
                return;
            ProcessComponent(schObject, minorVersion);
        }

        /// <summary>
        /// Called only for object ID 26, after ApplyDataObject, with the document's minor version.
        /// </summary>
        protected abstract void ProcessComponent(SchContainedObject containedObject, int minorVersion);
    }
}
