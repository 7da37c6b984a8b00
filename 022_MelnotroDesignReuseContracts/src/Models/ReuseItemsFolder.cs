/*
 * Plain folder node with a fixed name and path. Callers fill its item and subfolder lists, and
 * GetReuseItemsRecursively flattens the tree.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;

namespace Melnotro.DesignReuse.Contracts.Models
{
    public class ReuseItemsFolder : IReuseItemsFolder
    {
        public ReuseItemsFolder(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }
        public string Path { get; }
        
        public List<IReuseItem> ReuseItems { get; } = new List<IReuseItem>();
        public List<IReuseItemsFolder> SubFolders { get; } = new List<IReuseItemsFolder>();

        public IEnumerable<IReuseItem> GetReuseItemsRecursively()
        {
            // Lazy and pre-order: this folder's own items come first, then each subfolder's in
            // list order. For example, a root holding [A] whose subfolder holds [B] and has a
            // child holding [C] yields A, B, C. Because evaluation is deferred, list changes made
            // before enumeration still show up.
            return ReuseItems.Concat(SubFolders.SelectMany(sf => sf.GetReuseItemsRecursively()));
        }
    }
}
