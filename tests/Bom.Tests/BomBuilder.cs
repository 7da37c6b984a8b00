/*
 * Builds the BOM managers, schemas and rows that the other tests start from. Each row is a list of
 * "Name=Value" strings. Active wraps a repository around a fresh host document and builds an
 * ActiveBomManager directly. Manager instead asks the factory for the manager of a document whose
 * DM_FullPath is answered as the project path. Both then assign a schema from Schema, which turns
 * every row into a BomComponent through Component. The static constructor loads the plug-in before
 * any member runs, so BomManagerFactory and BomExporters are populated by then.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Interop;
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.BOM;
using Melnotro.BOM.Catalog;
using Melnotro.BOM.Export;
using Melnotro.BOM.Repository;
using Melnotro.BOM.Schema;
using RT_Workspace;

namespace Bom.Tests
{
    /// <summary>Managers as the factory hands them out, holding the rows given as "Name=Value" pairs.</summary>
    internal static class BomBuilder
    {
        // The host loads the BOM manager factory, which registers the export formats; the host's client is set.
        static BomBuilder() => new PluginHost().Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "005_Melnotro.dll"));

        /// <summary>
        /// Looks up a registered export format by name, such as "Excel"; formats exist only after
        /// the static constructor has loaded the plug-in.
        /// </summary>
        public static IBomExporter Exporter(string name) => BomExporters.Get(name);

        /// <summary>A BomDoc's manager, as its server document owns it.</summary>
        public static ActiveBomManager Active(params string[][] rows)
        {
            var document = HostObject.Create<IDocument>();
            var manager = new ActiveBomManager(new BomRepository(document, null));
            manager.Schema = Schema(manager, rows);
            return manager;
        }

        public static BomManager Manager(params string[][] rows)
        {
            var document = HostObject.Create<IDocument>();
            // Later tests rely on this path: SimpleBOM prints it in its title, and the revision
            // lookup in TransformsTests matches on it.
            HostObject.Answer(document, "DM_FullPath", "/tmp/Board.PrjPcb");
            // The cast assumes the factory returns a BomManager for a plain document; Active
            // deliberately bypasses the factory.
            var manager = (BomManager)BomManagerFactory.Instance.GetManagerForDocument(document);
            manager.Schema = Schema(manager, rows);
            return manager;
        }

        public static BomSchema Schema(IBomManager manager, params string[][] rows)
        {
            // The schema is named after the project file, so exports title it "Board.PrjPcb".
            var schema = new BomSchema(manager, "Board.PrjPcb");
            foreach (var row in rows)
                schema.Components.Add(Component(schema, row));
            return schema;
        }

        /// <summary>
        /// A parent turns the new row into an alternate of that row. The row needs at least one
        /// entry, because row[0] seeds the catalog id, and every entry needs an '='.
        /// </summary>
        public static BomComponent Component(IBomSchema schema, string[] row, IBomComponent parent = null)
        {
            var catalogItem = HostObject.Create<IActiveBomCatalogItem>();
            // The catalog id is "CI-" plus the row's whole first entry, so ["Designator=U1", ...]
            // gets "CI-Designator=U1", the key that SystemBomExportTests uses for solutions.
            HostObject.Answer(catalogItem, "UniqueId", "CI-" + row[0]);
            var component = new Row(schema, catalogItem, parent);
            // Each entry splits at its first '=' only, so "Comment==1+1" gives name "Comment" and
            // value "=1+1". A repeated name keeps the last value.
            foreach (var pair in row.Select(p => p.Split(new[] { '=' }, 2)))
                component.Parameters[pair[0]] = new BomParameter(pair[0], pair[1]);
            return component;
        }

        /// <summary>
        /// Gives the rows a concrete BomComponent type; every row goes through the same base
        /// constructor with the same fixed third argument.
        /// </summary>
        private sealed class Row : BomComponent
        {
            public Row(IBomSchema schema, IBomCatalogItem catalogItem, IBomComponent parent) : base(schema, catalogItem, 1, parent)
            {
            }
        }
    }
}
