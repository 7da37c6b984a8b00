/*
 * Hands out consecutive sub-net indexes to object ids in first-seen order, so the first new id
 * gets 0 and the next gets 1. Assigning an id that is already known keeps its original index.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public class NetIndexCollector
    {
        public void AssignIndexTo(Layer2Id objectId)
        {
            if (objectIdToSubNetIndex.ContainsKey(objectId))
                return;

            objectIdToSubNetIndex.Add(objectId, nextSubNetIndex);
            nextSubNetIndex++;
        }

        public int GetIndexFor(Layer2Id objectId)
        {
            if (objectIdToSubNetIndex.TryGetValue(objectId, out int index))
                return index;

            // Ids never passed to AssignIndexTo get -1.
            return DefaultSubNetIndex;
        }

        private readonly Dictionary<Layer2Id, int> objectIdToSubNetIndex = new();

        private const int DefaultSubNetIndex = -1;
        private int nextSubNetIndex;
    }
}
