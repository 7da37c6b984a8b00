/*
 * Deduplicates index lists by content, giving each distinct sequence a random GUID key and reusing
 * the existing key when an equal sequence comes in again.
 */
using System.Collections.Generic;
using System.Linq;

namespace ExportProject.PCB;

public class IndicesManager
{
    // key -> ID, value -> lists of indices
    public Dictionary<string, List<int>> IdToIndices { get; }

    public IndicesManager()
    {
        IdToIndices = new Dictionary<string, List<int>>();
    }

    public string AddIfUnique(List<int> indices)
    {
        // This is a linear, order-sensitive scan. With no match the default pair has a null Key.
        string key = IdToIndices.FirstOrDefault(cachedIndices => cachedIndices.Value.SequenceEqual(indices)).Key;
        if (key != null)
        {
            return key;
        }

        string id = System.Guid.NewGuid().ToString();
        IdToIndices.Add(id, indices);

        return id;
    }
}
