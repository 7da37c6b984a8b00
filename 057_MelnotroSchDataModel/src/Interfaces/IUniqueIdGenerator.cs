/*
 * Declares a service that issues unique ID strings and keeps track of IDs in use, with calls to
 * add, exclude and map IDs, a switch that turns exclusion on and off, and a map from sheet handles
 * to ID mappings; it holds no code of its own.
 */
using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Interfaces
{
    /// <summary>
    /// Hands out unique ids and remembers which are taken, and maps sheet-entry handles to ids.
    /// </summary>
    public interface IUniqueIdGenerator
    {
        bool IsTemporary { get; }
        string ProjectFilePath { get; set; }
        string GenerateUniqueId();
        string GenerateAndAddUniqueId();
        void AddUnmanagedUniqueId(string uniqueId, ISchDataObject dataObject);
        /// <summary>
        /// Both out values are assigned before any return, whatever the result, as C# requires of
        /// out parameters.
        /// </summary>
        bool IsRegenerationOfUniqueIdRequired(string uniqueId, string schHandle, ISchDataObject dataObject, out string newUniqueId, out bool hasMappingDefined);
        void ExcludeUniqueIds(IEnumerable<string> uniqueIds);
        void ExcludeUniqueId(string uniqueId);
        void ExcludeUnmanagedUniqueIds(IEnumerable<ISchDataObject> dataObjects);
        void ExcludeUnmanagedUniqueId(string uniqueId, ISchDataObject dataObject);
        void EnableUniqueIdsExcluding();
        void DisableUniqueIdsExcluding();
        void ExcludeUniqueIdMapping(string schHandle);
        void AddOrSetUniqueIdMapping(string schHandle, string uniqueIdMapping);
        bool TryGetSchHandleByUniqueIdMapping(string uniqueIdMapping, out string schHandle);
        void UpdateSchHandleOfSheetUniqueIdMappingIfExists(string uniqueIdMapping, string sheetOldFilePath, string sheetNewFilePath);
        void LockAndExecute(Action action);
    }
}
