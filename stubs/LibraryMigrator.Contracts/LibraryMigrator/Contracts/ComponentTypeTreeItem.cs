// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ComponentTypeTreeItem: one component type of the server's type tree.
using System.Collections.Generic;

namespace LibraryMigrator.Contracts
{
    public class ComponentTypeTreeItem
    {
        public string Name { get; set; }

        public List<ComponentTypeTreeItem> Children { get; set; } = new List<ComponentTypeTreeItem>();
    }
}
