/*
 * Reorders a list in place so that objects whose id is in the given set come first, keeping the
 * original relative order within both groups.
 */
using Rt_Schematic;
using RT_SchDataModel;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class SchContainerUtils
    {
        public static void MoveObjectsOfTypesToFront(List<ISchDataObject> objectList, HashSet<TObjectId> ids)
        {
            // The list is left untouched when it is null, has fewer than two items, or contains no
            // item outside the set.
            if (objectList == null || (objectList.Count < 2))
                return;

            // find first element not from ids:
            var idx1 = IndexOf(false, 0);
            if (idx1 == -1)
                return;

            // all elements seeking
            var cur = idx1 + 1;
            // idx1 marks the first non-matching slot; each match is moved there and idx1 advances.
            // Example: with ids {A}, the list [B, A1, C, A2] becomes [A1, B, C, A2] and then [A1,
            // A2, B, C].
            while ((cur = IndexOf(true, cur)) != -1)
            {
                MoveTo(cur, idx1);
                ++idx1;
            }

            int IndexOf(bool containsResult, int startIndex)
            {
                for (var i = startIndex; i < objectList.Count; ++i)
                {
                    if (ids.Contains(objectList[i].GetObjectID()) == containsResult)
                        return i;
                }
                return -1;
            }

            void MoveTo(int srcIdx, int dstIdx)
            {
                var srcElem = objectList[srcIdx];
                for (int i = srcIdx; i > dstIdx; --i)
                    objectList[i] = objectList[i - 1];
                objectList[dstIdx] = srcElem;
            }
        }
    }
}
