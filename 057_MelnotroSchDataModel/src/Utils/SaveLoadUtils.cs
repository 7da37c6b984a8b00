/*
 * Loads and saves schematic libraries, sheets and single components through SchDataModel.Instance.
 * SaveLoadUtils implements ISaveLoadUtils by passing both of its calls unchanged to
 * SchLibQuickReader. The static methods in SaveLoadUtilsBase all follow one pattern. Each picks an
 * event handler that matches the file format version and the kind of work (library or sheet, load
 * or save) and passes the owner's data object to ImportObject or ExportObject; on failure it shows
 * the error text through DXP.Utils.ShowError. After a successful library or sheet load the method
 * calls UpdateEnvironmentVariables on the loaded object; saves do not.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using RT_Library;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Utils
{
    public class SaveLoadUtils : SCHInterfaces.ISaveLoadUtils
    {
        /// <summary>
        /// Passes both arguments straight to SchLibQuickReader, and no error is shown at this
        /// level.
        /// </summary>
        public SCHInterfaces.ISchComponent CreateAndLoadComponentFromLibrary(
            string libraryReference,
            string libraryPath)
        {
            return SchLibQuickReader.CreateAndLoadComponentFromLibrary(libraryReference, libraryPath);
        }

        /// <summary>
        /// designItemHRID defaults to null and is passed on as given.
        /// </summary>
        public SCHInterfaces.ISchComponent CreateAndLoadComponent(
            TLibIdentifierKind libIdentifierKind,
            string libraryIdentifier,
            string designItemID,
            string designItemHRID = null)
        {
            return SchLibQuickReader.CreateAndLoadComponent(libIdentifierKind, libraryIdentifier, designItemID, designItemHRID);
        }
    }

    public class SaveLoadUtilsBase
    {
        /// <summary>
        /// Only the Melnotro4 and Melnotro5 versions get a status event handler; any other version
        /// exports with a null handler. On failure the error is shown to the user and false is
        /// returned.
        /// </summary>
        public static bool SaveLibraryFile(
          SCHInterfaces.ISchLib schLib,
          string fileName,
          TSerializerType serializerType,
          TFileFormatVersion version,
          bool provideStatus = true)
        {
            IDataModelEventHandler dataModelEvents = null;
            // The switch has no default branch, so the handler stays null for any other version.
            switch (version)
            {
                case TFileFormatVersion.eFileFormatVersion_Melnotro4:
                    dataModelEvents = new SchLibraryV4SaveEventHandler(provideStatus);
                    break;
                case TFileFormatVersion.eFileFormatVersion_Melnotro5:
                    dataModelEvents = new SchLibraryV5SaveEventHandler(provideStatus);
                    break;
            }
            // The library reaches the exporter through IDataObjectOwner; if schLib is null or does
            // not implement that interface, a null data object is passed on.
            if (!SchDataModel.Instance.ExportObject((schLib as Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject(), fileName, serializerType, version, dataModelEvents, out string exportErrorString))
            {
                // The exporter's error text is shown with a prefix, and the caller only sees
                // false.
                DXP.Utils.ShowError("Save file error: " + exportErrorString, "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same flow as SaveLibraryFile but with load handlers; versions other than Melnotro4 and
        /// Melnotro5 are imported with a null handler.
        /// </summary>
        public static bool LoadLibraryFile(
          SCHInterfaces.ISchLib schLib,
          string fileName,
          TSerializerType serializerType,
          TFileFormatVersion version,
          bool provideStatus = true)
        {
            IDataModelEventHandler dataModelEvents = null;
            switch (version)
            {
                case TFileFormatVersion.eFileFormatVersion_Melnotro4:
                    dataModelEvents = new SchLibraryV4LoadEventHandler(provideStatus);
                    break;
                case TFileFormatVersion.eFileFormatVersion_Melnotro5:
                    dataModelEvents = new SchLibraryV5LoadEventHandler(provideStatus);
                    break;
            }
            if (!SchDataModel.Instance.ImportObject((schLib as Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject(), fileName, serializerType, version, dataModelEvents, out string errorString))
            {
                DXP.Utils.ShowError("Load file error: " + errorString, "");
                return false;
            }
            // Runs only after a successful import, so the library's environment variables follow
            // the loaded content.
            schLib.UpdateEnvironmentVariables();
            return true;
        }

        /// <summary>
        /// Always builds its handler with status off. It returns null when the import fails, after
        /// showing the error, and also when the imported component is null or its owner is not an
        /// ISchComponent.
        /// </summary>
        public static SCHInterfaces.ISchComponent LoadComponent(
          string libraryFilePath,
          string libraryReference,
          TSerializerType serializerType,
          TFileFormatVersion version)
        {
            IDataModelEventHandler dataModelEvents = null;
            switch (version)
            {
                case TFileFormatVersion.eFileFormatVersion_Melnotro4:
                    dataModelEvents = new SchLibraryV4LoadEventHandler(false);
                    break;
                case TFileFormatVersion.eFileFormatVersion_Melnotro5:
                    dataModelEvents = new SchLibraryV5LoadEventHandler(false);
                    break;
            }
            if (!SchDataModel.Instance.ImportComponent(libraryFilePath, libraryReference, serializerType, version, dataModelEvents, out ISchDataComponent component, out string errorString))
            {
                DXP.Utils.ShowError("Load component from file error: " + errorString, "");
                return null;
            }
            // The data component is unwrapped to its owner object, which is what callers receive
            // as an ISchComponent.
            return (component != null ? component.GetOwner() : null) as SCHInterfaces.ISchComponent;
        }

        /// <summary>
        /// Same flow as LoadLibraryFile, using sheet handlers and the sheet's data object.
        /// </summary>
        public static bool LoadSheetFile(
          SCHInterfaces.ISheet schSheet,
          string fileName,
          TSerializerType serializerType,
          TFileFormatVersion version,
          bool provideStatus = true)
        {
            IDataModelEventHandler dataModelEvents = null;
            switch (version)
            {
                case TFileFormatVersion.eFileFormatVersion_Melnotro4:
                    dataModelEvents = new SchSheetV4LoadEventHandler(provideStatus);
                    break;
                case TFileFormatVersion.eFileFormatVersion_Melnotro5:
                    dataModelEvents = new SchSheetV5LoadEventHandler(provideStatus);
                    break;
            }
            if (!SchDataModel.Instance.ImportObject((schSheet as Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject(), fileName, serializerType, version, dataModelEvents, out string errorString))
            {
                DXP.Utils.ShowError("Load file error: " + errorString, "");
                return false;
            }
            // Environment variables are refreshed only when the import succeeds.
            schSheet.UpdateEnvironmentVariables();
            return true;
        }

        /// <summary>
        /// Same flow as SaveLibraryFile with sheet handlers; for any version other than Melnotro4
        /// and Melnotro5 the export runs with no event handler.
        /// </summary>
        public static bool SaveSheetFile(
          SCHInterfaces.ISheet schSheet,
          string fileName,
          TSerializerType serializerType,
          TFileFormatVersion version,
          bool provideStatus = true)
        {
            IDataModelEventHandler dataModelEvents = null;
            switch (version)
            {
                case TFileFormatVersion.eFileFormatVersion_Melnotro4:
                    dataModelEvents = new SchSheetV4SaveEventHandler(provideStatus);
                    break;
                case TFileFormatVersion.eFileFormatVersion_Melnotro5:
                    dataModelEvents = new SchSheetV5SaveEventHandler(provideStatus);
                    break;
            }
            if (!SchDataModel.Instance.ExportObject((schSheet as Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject(), fileName, serializerType, version, dataModelEvents, out string exportErrorString))
            {
                DXP.Utils.ShowError("Save file error: " + exportErrorString, "");
                return false;
            }
            return true;
        }
    }
}
