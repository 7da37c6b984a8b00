using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.Core.SheetsCache
{
    /// <summary>
    /// Cache of loaded sheets keyed by file path together with project path.
    /// </summary>
    internal interface ISheetsCacheManager
    {
        /// <summary>
        /// A sheet is found only under the same file and project path pair it was stored with.
        /// </summary>
        bool TryGetSheet(string filePath, string projectFilePath, out SchDataSheet sheet);
        void AddOrUpdateSheet(string filePath, string projectFilePath, SchDataSheet sheet);
        void RenameSheet(string oldFilePath, string newFilePath, string projectFilePath);
        /// <summary>
        /// Moves a cached sheet to a new project path while keeping its file path.
        /// </summary>
        void RenameProjectOfSheet(string filePath, string oldProjectFilePath, string newProjectFilePath);
        void RemoveSheet(string filePath, string projectFilePath);

        /// <summary>
        /// Gives one shared lock object per file and project pair for syncing cache access.
        /// </summary>
        object GetOrAddSheetsCacheSyncObject(string filePath, string projectFilePath);

        // GetProjectSheetLoadingLock doesn' allow race conditions with the project generation change i.e. the mechanism guarantees that every thread wating for the lock
        // will be aware about project generation change when it acquires the lock
        void GetProjectSheetLoadingLock(string filePath, string projectFilePath);
        /// <summary>
        /// Must follow each GetProjectSheetLoadingLock with the same paths, or later loaders of
        /// that sheet keep waiting.
        /// </summary>
        void ReleaseProjectSheetLoadingLock(string filePath, string projectFilePath);
        void WaitForProjectSheetLoadingToFinish(string filePath);
        /// <summary>
        /// Returns a copy, so the caller can go through it without holding cache locks.
        /// </summary>
        MultiMap<string, (string ProjectPath,SheetInfo SheetInfo)> GetSheetsCacheCopy();
    }
}
