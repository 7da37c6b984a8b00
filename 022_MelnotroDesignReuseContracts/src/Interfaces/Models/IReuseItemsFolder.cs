/*
 * Node of a folder tree holding reuse items and child folders, with a recursive gather of every
 * item below it.
 */
using System.Collections.Generic;

namespace Melnotro.DesignReuse.Contracts.Interfaces.Models
{
    public interface IReuseItemsFolder
    {
        string Name { get; }
        string Path { get; }
        List<IReuseItem> ReuseItems { get; }
        List<IReuseItemsFolder> SubFolders { get; }

        IEnumerable<IReuseItem> GetReuseItemsRecursively();
    }
}
