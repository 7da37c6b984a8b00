/*
 * Coordinates threads working on one project through four shared primitives: a single-slot
 * semaphore for compilation, a recursive reader/writer lock for data access, a one-shot event that
 * marks compilation data as ready, and a table of per-document events for documents still loading.
 * Lock methods come in Get/Release pairs, and the reader/writer pairs must be balanced on the same
 * thread. SetDocumentLoadingLock announces that a document is loading and
 * ReleaseDocumentLoadingLock ends it, while the Wait methods and IsDocumentLoading only read the
 * table. The copy constructor shares every primitive, so all instances built from one original
 * coordinate together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Melnotro.Sch.Core.Model
{
    public class ProjectSynchronization
    {
        /// <summary>
        /// Initial and maximum count of one allows a single holder at a time, and it is not
        /// reentrant: a thread that calls GetCompileLock twice without releasing blocks itself.
        /// </summary>
        private readonly SemaphoreSlim compileSemaphore;
        private readonly ReaderWriterLockSlim dataAccessLock;
        private readonly ManualResetEventSlim compilationInitEvent;
        /// <summary>
        /// Maps a document path to the event that is set when that document finishes loading.
        /// </summary>
        private readonly Dictionary<string, ManualResetEventSlim> documentsLoadedEvents;
        /// <summary>
        /// Guards every read and write of documentsLoadedEvents; the events themselves are waited
        /// on outside this lock.
        /// </summary>
        private readonly object documentsLoadedEventsSyncObject = new object();



        public ProjectSynchronization()
        {
            compileSemaphore = new SemaphoreSlim(1, 1);
            // SupportsRecursion lets a thread re-enter a lock it already holds and take a read
            // lock under its own write lock, but upgrading from read to write still throws.
            dataAccessLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            // Manual-reset, so once set it stays set and every later WaitForCompilationData
            // returns at once.
            compilationInitEvent = new ManualResetEventSlim();
            // Keys compare case-insensitively, so paths that differ only in letter case share one
            // entry.
            documentsLoadedEvents = new Dictionary<string, ManualResetEventSlim>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shares every primitive of the given instance rather than creating new ones, so locks
        /// taken through either object exclude each other.
        /// </summary>
        public ProjectSynchronization(ProjectSynchronization synchronization)
        {
            compileSemaphore = synchronization.compileSemaphore;
            dataAccessLock = synchronization.dataAccessLock;
            compilationInitEvent = synchronization.compilationInitEvent;
            documentsLoadedEvents = synchronization.documentsLoadedEvents;
            documentsLoadedEventsSyncObject = synchronization.documentsLoadedEventsSyncObject;
        }

        /// <summary>
        /// Blocks with no timeout until the single compile slot is free; lockInfo only labels the
        /// log lines.
        /// </summary>
        public void GetCompileLock(string lockInfo)
        {
            Logger.Debug("Compile lock... ({0}) (thId:{1})", lockInfo, Thread.CurrentThread.ManagedThreadId);
            compileSemaphore.Wait();
            Logger.Debug("            ...acquired (thId:{0})", Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Releasing without a matching GetCompileLock would push the count past its maximum of
        /// one, and SemaphoreSlim throws in that case.
        /// </summary>
        public void ReleaseCompileLock()
        {
            compileSemaphore.Release();
            Logger.Debug("Compiling lock released");
        }

        public void GetDataAccessReaderLock(string lockInfo)
        {
            Logger.Debug("L2 access reader lock... ({0}) (thId:{1})", lockInfo, Thread.CurrentThread.ManagedThreadId);
            dataAccessLock.EnterReadLock();
            Logger.Debug("                     ...acquired (thId:{0})", Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Must run on the thread that entered the read lock, once for each entry when the lock was
        /// entered recursively.
        /// </summary>
        public void ReleaseDataAccessReaderLock()
        {
            dataAccessLock.ExitReadLock();
            Logger.Debug("L2 access reader lock released");
        }

        public void GetDataAccessWriterLock(string lockInfo)
        {
            Logger.Debug("L2 access write lock... ({0}) (thId:{1})", lockInfo, Thread.CurrentThread.ManagedThreadId);
            dataAccessLock.EnterWriteLock();
            Logger.Debug("                    ...acquired (thId:{0})", Thread.CurrentThread.ManagedThreadId);
        }

        public void ReleaseDataAccessWriterLock()
        {
            dataAccessLock.ExitWriteLock();
            Logger.Debug("L2 access writer lock released");
        }

        /// <summary>
        /// Returns when the event is set or the timeout elapses, without telling the caller which
        /// of the two happened.
        /// </summary>
        public void WaitForCompilationData(TimeSpan timeSpan)
        {
            Logger.Debug("Wait for compilation data...");
            compilationInitEvent.Wait(timeSpan);
            Logger.Debug("                         ...done");
        }

        /// <summary>
        /// Sets the manual-reset event for good, since nothing here resets it.
        /// </summary>
        public void CompilationDataReady()
        {
            Logger.Debug("Compilation data ready...");
            compilationInitEvent.Set();
        }

        /// <summary>
        /// Registers the document as loading with an unset event and does not block; a later call
        /// for a path already registered reuses that event.
        /// </summary>
        public void SetDocumentLoadingLock(string documentPath)
        {
            Logger.Debug("Document loading lock... ({0}) (thId:{1})", documentPath, Thread.CurrentThread.ManagedThreadId);
            lock (documentsLoadedEventsSyncObject)
            {
                if (!documentsLoadedEvents.TryGetValue(documentPath, out ManualResetEventSlim documentLoaded))
                {
                    documentLoaded = new ManualResetEventSlim();
                    documentsLoadedEvents.Add(documentPath, documentLoaded);
                }
            }
        }

        /// <summary>
        /// Wakes every waiter on the document's event, then drops the entry so IsDocumentLoading
        /// turns false; a path that is not registered is ignored.
        /// </summary>
        public void ReleaseDocumentLoadingLock(string documentPath)
        {
            Logger.Debug("Release document loading lock... ({0}) (thId:{1})", documentPath, Thread.CurrentThread.ManagedThreadId);
            lock (documentsLoadedEventsSyncObject)
            {
                if (documentsLoadedEvents.TryGetValue(documentPath, out ManualResetEventSlim documentLoaded))
                {
                    documentLoaded.Set();
                    documentsLoadedEvents.Remove(documentPath);
                }
            }
        }

        /// <summary>
        /// Returns false at once when the path is not registered or its event is already set.
        /// Otherwise it waits outside the lock, so ReleaseDocumentLoadingLock can still take the
        /// lock, and returns true whether the event was set or the timeout ran out.
        /// </summary>
        public bool WaitForDocumentLoading(string documentPath, TimeSpan timeSpan)
        {
            ManualResetEventSlim documentLoaded = null;
            lock (documentsLoadedEventsSyncObject)
            {
                if (!documentsLoadedEvents.TryGetValue(documentPath, out documentLoaded) || documentLoaded.IsSet)
                {
                    return false;
                }
            }

            Logger.Debug("Wait for document loading... ({0}) (thId:{1})", documentPath, Thread.CurrentThread.ManagedThreadId);
            documentLoaded.Wait(timeSpan);
            Logger.Debug("                   ...done");
            return true;
        }

        public bool IsDocumentLoading(string documentPath)
        {
            lock (documentsLoadedEventsSyncObject)
            {
                return documentsLoadedEvents.TryGetValue(documentPath, out var documentLoaded) && !documentLoaded.IsSet;
            }
        }

        /// <summary>
        /// Registers the old path's event under the new path as well, so waiters on either path are
        /// released together. The old key stays, and Dictionary.Add throws if the new path is
        /// already registered.
        /// </summary>
        public void DocumentRenamed(string oldPath, string newPath)
        {
            lock (documentsLoadedEventsSyncObject)
            {
                if (documentsLoadedEvents.TryGetValue(oldPath, out var documentLoaded))
                {
                    documentsLoadedEvents.Add(newPath, documentLoaded);
                }
            }
        }

        /// <summary>
        /// Drains the table one entry at a time: it takes the first entry under the lock, waits on
        /// it outside the lock, then removes it. Returns true if it had to wait on any unset event,
        /// and false if nothing was pending or the token stopped the loop. If the token is
        /// cancelled during a wait, Wait throws OperationCanceledException instead.
        /// </summary>
        public bool WaitForAllDocumentsLoad(CancellationToken token)
        {
            var waited = false;

            while (true)
            {
                string documentPath;
                ManualResetEventSlim documentLoaded;
                lock (documentsLoadedEventsSyncObject)
                {
                    if (documentsLoadedEvents.Count == 0)
                    {
                        return waited;
                    }

                    // The table is read again on each pass, so entries added while this thread was
                    // waiting are picked up later.
                    var documentLoadedEvent = documentsLoadedEvents.First();
                    documentPath = documentLoadedEvent.Key;
                    documentLoaded = documentLoadedEvent.Value;
                }

                if (!documentLoaded.IsSet)
                {
                    waited = true;
                    Logger.Debug("Wait for document loading... ({0}) (thId:{1})", documentPath, Thread.CurrentThread.ManagedThreadId);
                    documentLoaded.Wait(token);
                    Logger.Debug("                         ...done");
                }

                lock (documentsLoadedEventsSyncObject)
                {
                    // If ReleaseDocumentLoadingLock has already dropped this entry, removing it
                    // again does nothing.
                    documentsLoadedEvents.Remove(documentPath);
                }

                if (token.IsCancellationRequested)
                {
                    break;
                }
            }

            return false;
        }



        private static NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();
    }
}
