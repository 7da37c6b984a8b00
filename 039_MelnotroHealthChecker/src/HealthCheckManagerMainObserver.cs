/*
 * Tracks the state of each health check by its check id, as an observer of the health-check
 * manager. OnStart creates or resets a blank entry. OnReportProgress and OnDone update that entry,
 * OnAddRecord appends records to it and OnCancelled drops it. GetResults lets callers poll the
 * entry. OnAddRecord, OnDone and OnReportProgress read the entry through the indexer, so OnStart
 * must come first for that id or they throw KeyNotFoundException.
 */
namespace Melnotro.HealthChecker
{
    using RT_PCB;
    using System.Collections.Generic;

    public class HealthCheckManagerMainObserver : IPCB_HealthCheckManagerObserver
    {
        /// <summary>
        /// A value type, so reading an entry from the dictionary gives a copy, and each callback
        /// must store its changed copy back.
        /// </summary>
        public struct HealthCheckResults
        {
            public IList<IPCB_HealthCheckRecord> Data;
            public bool IsDone;
            public int CurrentCount;
            public int TotalCount;
        }

        public HealthCheckManagerMainObserver()
        {
            results = new Dictionary<THealthCheckId, HealthCheckResults>();
        }

        /// <summary>
        /// Returns null if OnStart was never seen for the id or the check was cancelled.
        /// </summary>
        public HealthCheckResults? GetResults(THealthCheckId argHealthCheckId) 
        {
            if (!results.ContainsKey(argHealthCheckId))
                return null;

            return results[argHealthCheckId];
        }

        public void OnAddRecord(IPCB_HealthCheckRecord argHealthCheckRecord)
        {
            var id = argHealthCheckRecord.GetCheckId();
            // Data stays null until the first record arrives, so the list is created lazily and
            // the copy is written back. Later Adds reach the same list through the copy's
            // reference.
            if (results[id].Data == null)
            {
                var result = results[id];
                result.Data = new List<IPCB_HealthCheckRecord>();
                results.Remove(id);
                results.Add(id, result);
            }

            results[id].Data.Add(argHealthCheckRecord);
        }

        public void OnCancelled(THealthCheckId argHealthCheckId)
        {
            results.Remove(argHealthCheckId);
        }

        public void OnDone(THealthCheckId argHealthCheckId)
        {
            var result = results[argHealthCheckId];
            result.IsDone = true;
            results.Remove(argHealthCheckId);
            results.Add(argHealthCheckId, result);
        }

        public void OnReportProgress(THealthCheckId argHealthCheckId, int argCurrentCount, int argTotalCount)
        {
            var result = results[argHealthCheckId];
            result.CurrentCount = argCurrentCount;
            result.TotalCount = argTotalCount;
            results.Remove(argHealthCheckId);
            results.Add(argHealthCheckId, result);
        }

        public void OnStart(THealthCheckId argHealthCheckId)
        {
            results.Remove(argHealthCheckId);
            results.Add(argHealthCheckId, new HealthCheckResults());
        }

        private IDictionary<THealthCheckId, HealthCheckResults> results;
    }
}
