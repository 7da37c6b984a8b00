/*
 * Caches loaded sheets by file path, with one entry per project a file was loaded for, and hands
 * out per-pair sync objects and loading locks. Each public method does its work under the single
 * syncRoot monitor, so the maps, the lock set and the waits change together. A loading lock is a
 * marker in a set: acquiring it waits until its pair is absent and then adds it, releasing it
 * removes the pair and wakes all waiters, and waiting for a file blocks until no project holds a
 * marker for that file.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Objects;
using NLog;

namespace Melnotro.Sch.Core.SheetsCache
{
    /// <summary>
    /// A cached sheet.
    /// </summary>
    public class SheetInfo
    {
        public SheetInfo(SchDataSheet sheet)
        {
            Sheet = sheet;
        }

        public SchDataSheet Sheet { get; }
    }

    internal static class SheetsCacheManagerFactory
    {
        /// <summary>
        /// With the sheets cache turned off in the global settings, the manager keeps no sheet but
        /// still hands out the sync objects and loading locks.
        /// </summary>
        public static ISheetsCacheManager CreateManager()
        {
            // ResolveOptional may give null, and a missing provider or missing settings leaves the
            // cache enabled; only settings that are present and return false turn it off.
            var settings = IoCProvider.ResolveOptional<IGlobalSettingsProvider>()?.GlobalSettings;
            return new SheetsCacheManager(settings == null || settings.IsSheetsCacheEnabled());
        }
    }

    /// <summary>
    /// Sheets by file path, each with the project path it was loaded for. One lock guards the
    /// maps; the loading locks are waited for on it.
    /// </summary>
    internal class SheetsCacheManager : ISheetsCacheManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Checked only in AddOrUpdateSheet, so a disabled cache stays empty, and its lookups,
        /// renames and removals find nothing.
        /// </summary>
        private readonly bool enabled;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Each file path maps to a list holding at most one entry per project path, compared
        /// without letter case; adding and renaming keep this by replacing any match.
        /// </summary>
        private readonly MultiMap<string, (string ProjectPath, SheetInfo SheetInfo)> sheets = new MultiMap<string, (string ProjectPath, SheetInfo SheetInfo)>();
        /// <summary>
        /// Keys compare exactly, letter case included, and no entry is ever removed, so every call
        /// for the same pair returns the same object.
        /// </summary>
        private readonly Dictionary<(string FilePath, string ProjectPath), object> syncObjects = new Dictionary<(string FilePath, string ProjectPath), object>();
        /// <summary>
        /// Pairs currently being loaded; being in the set is the lock, and no owning thread is
        /// recorded, so any thread may release it.
        /// </summary>
        private readonly HashSet<(string FilePath, string ProjectPath)> loadingLocks = new HashSet<(string FilePath, string ProjectPath)>();

        public SheetsCacheManager(bool enabled)
        {
            this.enabled = enabled;
        }

        public bool TryGetSheet(string filePath, string projectFilePath, out SchDataSheet sheet)
        {
            lock (syncRoot)
            {
                int index = IndexOf(filePath, projectFilePath);
                sheet = index < 0 ? null : sheets[filePath][index].SheetInfo.Sheet;
                return sheet != null;
            }
        }

        public void AddOrUpdateSheet(string filePath, string projectFilePath, SchDataSheet sheet)
        {
            if (!enabled)
            {
                return;
            }

            lock (syncRoot)
            {
                int index = IndexOf(filePath, projectFilePath);
                if (index >= 0)
                {
                    // The stored entry takes the caller's spelling, so an update under "P.prj" to
                    // an entry added as "p.prj" keeps a single entry, now spelled "P.prj".
                    sheets[filePath][index] = (projectFilePath, new SheetInfo(sheet));
                }
                else
                {
                    sheets.Add(filePath, (projectFilePath, new SheetInfo(sheet)));
                }
            }
        }

        public void RenameSheet(string oldFilePath, string newFilePath, string projectFilePath)
        {
            lock (syncRoot)
            {
                int index = IndexOf(oldFilePath, projectFilePath);
                if (index < 0)
                {
                    return;
                }

                var entry = sheets[oldFilePath][index];
                RemoveAt(oldFilePath, index);
                // The destination is looked up only after the removal, because RemoveAt shifts
                // positions and may drop the key; renaming a file to its own path simply re-adds
                // the entry.
                int existing = IndexOf(newFilePath, projectFilePath);
                if (existing >= 0)
                {
                    RemoveAt(newFilePath, existing);
                }

                // Only the sheets map moves; sync objects and loading locks keyed by the old path
                // stay where they are.
                sheets.Add(newFilePath, entry);
                Logger.Info("Sheets cache: {0} renamed to {1} in {2}", oldFilePath, newFilePath, projectFilePath);
            }
        }

        public void RenameProjectOfSheet(string filePath, string oldProjectFilePath, string newProjectFilePath)
        {
            lock (syncRoot)
            {
                int index = IndexOf(filePath, oldProjectFilePath);
                if (index < 0)
                {
                    return;
                }

                var sheetInfo = sheets[filePath][index].SheetInfo;
                RemoveAt(filePath, index);
                int existing = IndexOf(filePath, newProjectFilePath);
                if (existing >= 0)
                {
                    RemoveAt(filePath, existing);
                }

                sheets.Add(filePath, (newProjectFilePath, sheetInfo));
            }
        }

        public void RemoveSheet(string filePath, string projectFilePath)
        {
            lock (syncRoot)
            {
                int index = IndexOf(filePath, projectFilePath);
                if (index >= 0)
                {
                    RemoveAt(filePath, index);
                }
            }
        }

        public object GetOrAddSheetsCacheSyncObject(string filePath, string projectFilePath)
        {
            lock (syncRoot)
            {
                if (!syncObjects.TryGetValue((filePath, projectFilePath), out var syncObject))
                {
                    syncObject = new object();
                    syncObjects.Add((filePath, projectFilePath), syncObject);
                }

                return syncObject;
            }
        }

        public void GetProjectSheetLoadingLock(string filePath, string projectFilePath)
        {
            lock (syncRoot)
            {
                // Monitor.Wait gives up syncRoot while blocked so that a release can get in. The
                // loop rechecks after waking because every waiter wakes and only one may take the
                // pair. A second call for a pair that is already held waits, even on the same
                // thread.
                while (loadingLocks.Contains((filePath, projectFilePath)))
                {
                    Monitor.Wait(syncRoot);
                }

                loadingLocks.Add((filePath, projectFilePath));
            }
        }

        public void ReleaseProjectSheetLoadingLock(string filePath, string projectFilePath)
        {
            lock (syncRoot)
            {
                if (!loadingLocks.Remove((filePath, projectFilePath)))
                {
                    throw new SheetsCacheException($"No loading lock is held for {filePath} in {projectFilePath}.");
                }

                // PulseAll is used because waiters for other pairs and
                // WaitForProjectSheetLoadingToFinish callers share this monitor, and a single
                // pulse might wake only one of them.
                Monitor.PulseAll(syncRoot);
            }
        }

        public void WaitForProjectSheetLoadingToFinish(string filePath)
        {
            lock (syncRoot)
            {
                // File paths compare exactly here, and nothing is held after this returns, so a
                // new load may start right after.
                while (loadingLocks.Any(l => l.FilePath == filePath))
                {
                    Monitor.Wait(syncRoot);
                }
            }
        }

        public MultiMap<string, (string ProjectPath, SheetInfo SheetInfo)> GetSheetsCacheCopy()
        {
            lock (syncRoot)
            {
                return new MultiMap<string, (string ProjectPath, SheetInfo SheetInfo)>(sheets);
            }
        }

        /// <summary>
        /// Callers must hold syncRoot; returns -1 when the file has no entries or has none for this
        /// project.
        /// </summary>
        private int IndexOf(string filePath, string projectFilePath)
        {
            return sheets.TryGetValue(filePath, out var entries)
                ? entries.FindIndex(e => string.Equals(e.ProjectPath, projectFilePath, StringComparison.OrdinalIgnoreCase))
                : -1;
        }

        private void RemoveAt(string filePath, int index)
        {
            var entries = sheets[filePath];
            entries.RemoveAt(index);
            // Dropping the emptied key keeps IndexOf and snapshots free of empty lists.
            if (entries.Count == 0)
            {
                sheets.TryRemove(filePath, out _);
            }
        }
    }
}
