using System;
using System.Collections.Generic;
using System.Linq;
using LibraryMigrator.Contracts;
using LibraryMigrator.Engine.Interfaces;

namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// A component type a table's components may take, or the entry for none.
    /// </summary>
    public class ComponentTypeViewModel
    {
        private ComponentTypeViewModel(string hrid)
        {
            Hrid = hrid;
        }

        public string Hrid { get; }

        public bool IsNoTemplate => Hrid == null;

        /// <summary>
        /// The entry for none first, then every type of the server's type tree.
        /// </summary>
        public static List<ComponentTypeViewModel> GetAvailable(IServerDataProvider serverDataProvider) =>
            new[] { new ComponentTypeViewModel(null) }
                .Concat(Flatten(serverDataProvider.GetComponentTypeList()).Select(t => new ComponentTypeViewModel(t.Name)))
                .ToList();

        /// <summary>
        /// Names compare without regard to case; an empty name finds the entry for none.
        /// </summary>
        public static ComponentTypeViewModel FindByName(IEnumerable<ComponentTypeViewModel> source, string name) =>
            source.FirstOrDefault(t => string.Equals(t.Hrid ?? string.Empty, name ?? string.Empty, StringComparison.OrdinalIgnoreCase));

        private static IEnumerable<ComponentTypeTreeItem> Flatten(IEnumerable<ComponentTypeTreeItem> items) =>
            items.SelectMany(i => new[] { i }.Concat(Flatten(i.Children)));
    }
}
