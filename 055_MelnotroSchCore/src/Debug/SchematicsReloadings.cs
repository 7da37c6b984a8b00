/*
 * Tracks, per project ID and under one lock, how many schematic reloads are running and when a
 * reload last started or finished. An entry is removed when its count drops back to zero, so a
 * project is "in progress" exactly while it has an entry. Queries also consult the entry for
 * Layer2Id.Empty, so reloads registered there count for every project.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Debug
{
    public class SchematicsReloadings
    {
        private readonly Dictionary<Layer2Id, int> projectIdToReloadingsCount = new Dictionary<Layer2Id, int>();
        private readonly Dictionary<Layer2Id, DateTime> projectIdToLastReloadingTime = new Dictionary<Layer2Id, DateTime>();
        private readonly object projectIdToReloadingsSyncObject = new object();

        public void SchematicReloadingStarted(Layer2Id projectId)
        {
            lock (projectIdToReloadingsSyncObject)
            {
                if (projectIdToReloadingsCount.TryGetValue(projectId, out var count))
                {
                    projectIdToReloadingsCount[projectId] = count + 1;
                }
                else
                {
                    projectIdToReloadingsCount.Add(projectId, 1);
                }

                projectIdToLastReloadingTime[projectId] = DateTime.Now;
            }
        }

        /// <summary>
        /// Must follow a Started call for the same ID, or the dictionary indexer throws
        /// KeyNotFoundException. For example, two starts give a count of 2, one finish leaves 1,
        /// and the second finish removes the entry.
        /// </summary>
        public void SchematicReloadingFinished(Layer2Id projectId)
        {
            lock (projectIdToReloadingsSyncObject)
            {
                var count = projectIdToReloadingsCount[projectId];
                if (count == 1)
                {
                    projectIdToReloadingsCount.Remove(projectId);
                }
                else
                {
                    projectIdToReloadingsCount[projectId] = count - 1;
                }

                // Finishing also stamps the time, so a check that began before a reload ended
                // still sees that reload as having occurred since.
                projectIdToLastReloadingTime[projectId] = DateTime.Now;
            }
        }

        public bool IsAnySchematicReloadingInProgress(Layer2Id projectId)
        {
            lock (projectIdToReloadingsSyncObject)
            {
                return IsAnySchematicReloadingInProgressInternal(projectId) || IsAnySchematicReloadingInProgressInternal(Layer2Id.Empty);
            }
        }

        private bool IsAnySchematicReloadingInProgressInternal(Layer2Id projectId)
        {
            return projectIdToReloadingsCount.ContainsKey(projectId);
        }

        public bool HasAnySchematicReloadingOccurredSince(Layer2Id projectId, DateTime timeToCompareWith)
        {
            lock (projectIdToReloadingsSyncObject)
            {
                return HasAnySchematicReloadingOccurredSinceInternal(projectId, timeToCompareWith) || HasAnySchematicReloadingOccurredSinceInternal(Layer2Id.Empty, timeToCompareWith);
            }
        }

        private bool HasAnySchematicReloadingOccurredSinceInternal(Layer2Id projectId, DateTime timeToCompareWith)
        {
            // The comparison is strictly later than the given time, and an ID that was never
            // reloaded returns false.
            return projectIdToLastReloadingTime.TryGetValue(projectId, out var time) && time > timeToCompareWith;
        }
    }
}
