/*
 * Routes file events under a project folder to callbacks keyed by extension. RegisterObserver and
 * Notify share the observers map under one lock, so observers can be added before or after
 * EnableFilesWatcher. Every watcher event goes through Notify, which callers can also invoke
 * directly. Dispose drops the watcher, and a later EnableFilesWatcher builds a new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;

namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Watches a project folder and its subfolders and hands the path of each file created,
    /// changed, deleted or renamed to the observers registered for its extension (compared without
    /// regard to case). Nothing is reported before EnableFilesWatcher.
    /// </summary>
    public class FilesManager : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string folderPath;
        /// <summary>
        /// Keys are compared with Path.GetExtension, which keeps the leading dot, so a key has the
        /// form ".ext".
        /// </summary>
        private readonly Dictionary<string, List<Action<string>>> observers = new Dictionary<string, List<Action<string>>>(StringComparer.OrdinalIgnoreCase);
        private FileSystemWatcher watcher;

        public FilesManager(string folderPath)
        {
            this.folderPath = folderPath;
        }

        public void RegisterObserver(string extension, Action<string> observer)
        {
            // The watcher raises its events on pool threads, so registration can race with Notify.
            lock (observers)
            {
                if (!observers.TryGetValue(extension, out var list))
                {
                    observers[extension] = list = new List<Action<string>>();
                }

                list.Add(observer);
            }
        }

        public void EnableFilesWatcher()
        {
            // A second call does nothing; a missing folder leaves watcher null, so a later call
            // can try again.
            if (watcher != null || !Directory.Exists(folderPath))
            {
                return;
            }

            watcher = new FileSystemWatcher(folderPath) { IncludeSubdirectories = true };
            watcher.Created += (sender, e) => Notify(e.FullPath);
            watcher.Changed += (sender, e) => Notify(e.FullPath);
            watcher.Deleted += (sender, e) => Notify(e.FullPath);
            // Both paths are reported, so the observers of the old and of the new extension each
            // learn of the rename.
            watcher.Renamed += (sender, e) =>
            {
                Notify(e.OldFullPath);
                Notify(e.FullPath);
            };
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// An observer that throws is logged; the others still get the path.
        /// </summary>
        public void Notify(string filePath)
        {
            List<Action<string>> toNotify;
            lock (observers)
            {
                if (!observers.TryGetValue(Path.GetExtension(filePath), out var list))
                {
                    return;
                }

                // The copy lets observers run outside the lock, and lets an observer register
                // another without changing the list being enumerated.
                toNotify = new List<Action<string>>(list);
            }

            foreach (var observer in toNotify)
            {
                try
                {
                    observer(filePath);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Handling the change of {0} failed", filePath);
                }
            }
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher = null;
        }
    }
}
