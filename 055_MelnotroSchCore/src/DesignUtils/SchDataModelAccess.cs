/*
 * Static entry points that read and write schematic sheets and libraries and import a single
 * component from a library. Sheet reading goes through SchDataModel2.Instance; library reading,
 * both writes and component import go through SchDataModel.Instance. Each call returns the data
 * model's success flag. Reads and writes each pass a new SchDocumentEmptyLoadEventHandler, and any
 * message string the data model returns is discarded.
 */
using System.Collections.Generic;
using System.Threading;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;
using SchDataModel = Melnotro.Sch.DataModel.SchDataModel;
using Melnotro.Sch.DataModel.Interfaces;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Data model access helper.
    /// </summary>
    public static class SchDataModelAccess
    {
        public static bool ReadSchDoc(string schematicFilePath, out SchDataSheet dataSheet, TSerializerType argSerializerType, TFileFormatVersion argVersion, bool useCachedSheetIfPossible, IUniqueIdGeneratorsProvider uniqueIdGeneratorsProvider, string sheetUniqueIdFromProject, out IReadOnlyList<UniqueIdMappingInfo> uniqueIdMappingInfos, CancellationToken? cancellationToken = default)
        {
            // The cached-sheet choice, the id generators, the project's sheet unique id and the
            // optional cancellation token are passed through unchanged. The sheet and the unique
            // id mapping infos come back from the import.
            return SchDataModel2.Instance.ImportSheet(schematicFilePath, argSerializerType, argVersion, new SchDocumentEmptyLoadEventHandler(), useCachedSheetIfPossible, uniqueIdGeneratorsProvider, sheetUniqueIdFromProject, out dataSheet, out uniqueIdMappingInfos, cancellationToken);
        }

        public static bool ReadSchLib(string libraryFilePath, out SchDataLibrary dataLibrary, TSerializerType argSerializerType, TFileFormatVersion argVersion)
        {
            // The empty library is created before the import fills it. Because it is passed by
            // value and not by ref, dataLibrary is non-null even when the import returns false.
            dataLibrary = new SchDataLibrary(null, TObjectId.eSchDataLibrary);
            return SchDataModel.Instance.ImportObject(dataLibrary, libraryFilePath, argSerializerType, argVersion, new SchDocumentEmptyLoadEventHandler(), out string _);
        }

        public static bool WriteSchLib(string libraryFilePath, ISchDataLibrary dataLibrary, TSerializerType argSerializerType, TFileFormatVersion argVersion)
        {
            return SchDataModel.Instance.ExportObject(dataLibrary, libraryFilePath, argSerializerType, argVersion, new SchDocumentEmptyLoadEventHandler(), out string _);
        }

        public static bool WriteSchDoc(string schematicFilePath, ISchDataSheet dataSheet, TSerializerType argSerializerType, TFileFormatVersion argVersion)
        {
            return SchDataModel.Instance.ExportObject(dataSheet, schematicFilePath, argSerializerType, argVersion, new SchDocumentEmptyLoadEventHandler(), out string _);
        }

        public static bool ImportComponent(string libraryPath, string symbolName, out PartDefinition partDefinition)
        {
            partDefinition = null;
            // Component import always uses the binary file serializer and the current format
            // version, with no event handler. A successful call that yields a null component still
            // returns false.
            if (SchDataModel.Instance.ImportComponent(libraryPath, symbolName, TSerializerType.stBinaryFile, TFileFormatVersion.eFF_CURRENT, null, out ISchDataComponent schDataComponent, out _) && schDataComponent != null)
            {
                // partDefinition is assigned only on this path; every false return leaves it null.
                partDefinition = ModelBuilder.BuildPartDefinition(schDataComponent, true);
                return true;
            }

            return false;
        }
    }
}
