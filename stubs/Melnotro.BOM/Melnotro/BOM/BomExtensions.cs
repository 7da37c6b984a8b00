// Stand-in for the host BOM engine's extension helpers (Melnotro.BOM.BomExtensions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.BOM.Catalog;
using Melnotro.BOM.Export;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM
{
    public static class BomExtensions
    {
        public static bool IsAlternate(this IBomComponent component) => component.Parent != null;

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static bool NullOrNothing<T>(this IEnumerable<T> items) => items == null || !items.Any();

        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
                dictionary[pair.Key] = pair.Value;
        }

        /// <summary>
        /// An id made of the name's letters and digits, numbered on where the set already holds it
        /// (ignoring case as the set does); the id is added to the set.
        /// </summary>
        public static string SerializeNameToUniqueId(this ISet<string> names, string name)
        {
            var id = new string((name ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
            id = id.Length == 0 || char.IsDigit(id[0]) ? "C" + id : id;
            var unique = id;
            for (var i = 1; names.Contains(unique) && !string.Equals(unique, name, StringComparison.OrdinalIgnoreCase); i++)
                unique = id + i;
            names.Add(unique);
            return unique;
        }

        public static bool IsGroup(this IBomComponent component) => component is IBomComponentGroup;

        public static IBomComponentGroup AsGroup(this IBomComponent component) => component as IBomComponentGroup;

        public static bool IsActiveBom(this IBomManager manager) => manager is IActiveBomManager;

        public static IActiveBomManager AsActiveBom(this IBomManager manager) => manager as IActiveBomManager;

        public static IActiveBomCatalogItem AsActiveBom(this IBomCatalogItem catalogItem) => catalogItem as IActiveBomCatalogItem;

        /// <summary>Runs the registered exporter of that name into a stream.</summary>
        public static void Export(this IBomManager manager, string exporterName, Stream stream, IBomExportConfiguration configuration) =>
            BomExporters.Get(exporterName).Export(manager, stream, configuration);

        /// <summary>Runs the registered exporter of that name into the configured output file; returns the files written.</summary>
        public static string[] Export(this IBomManager manager, string exporterName, IBomExportConfiguration configuration, IProgressCallback progress = null) =>
            BomExporters.Get(exporterName).Export(manager, configuration, progress ?? new BomExportProgress());
    }
}
