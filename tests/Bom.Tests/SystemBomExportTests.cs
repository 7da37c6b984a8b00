/*
 * Checks the "SystemBom" export by writing to a memory stream and loading it back with
 * SystemBom.Load. Host builds host objects with their members answered, and from these Choice and
 * Solution build the supplier choices and manufacturer solutions given to an ActiveBomManager. An
 * ActiveBOM export carries options, BOM sets, issue levels and the leading solutions and
 * suppliers. A plain BOM export carries only the component parameters.
 */
using System;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.BOM;
using Melnotro.SystemBOM;
using Xunit;

namespace Bom.Tests
{
    public class SystemBomExportTests
    {
        private static T Host<T>(params (string Member, object Value)[] answers) where T : class
        {
            var host = HostObject.Create<T>();
            foreach (var answer in answers)
                HostObject.Answer(host, answer.Member, answer.Value);
            return host;
        }

        /// <summary>
        /// Every choice has a unit price of 0.25. A stock of -1 is expected to come out as unknown.
        /// </summary>
        private static IPriorityPartChoice Choice(string supplier, uint priority, int stock) => Host<IPriorityPartChoice>(
            ("PartChoice", Host<IPartChoice>(("Supplier", supplier))), ("Priority", priority), ("AvailableQuantity", stock), ("UnitPrice", 0.25));

        private static IPrioritySolution Solution(string manufacturer, params IPriorityPartChoice[] choices) => Host<IPrioritySolution>(
            ("Solution", Host<ISolution>(("Manufacturer", manufacturer), ("ManufacturerPartNo", "MPN-" + manufacturer), ("LifecycleStatusId", PartLifecycleStatus.NotRecommended))),
            ("PartChoices", choices));

        private static SystemBom ExportAndLoad(IBomManager manager)
        {
            var stream = new MemoryStream();
            manager.Export("SystemBom", stream, null);
            // The stream must be rewound, or Load would start reading at its end.
            stream.Position = 0;
            return SystemBom.Load(stream);
        }

        [Fact]
        public void ActiveBomExportCarriesSettingsAndTheFirstSolutionsAndSuppliers()
        {
            var manager = BomBuilder.Active(new[] { "Designator=U1", "Comment=MCU" });
            manager.Options.ColumnsAliases.Add("Comment", "Value");
            // With one solution per item and one supplier per solution, only "Acme" and a single
            // supplier can appear.
            manager.Options.SolutionsPerItem = 1;
            manager.Options.SuppliersPerSolution = 1;
            manager.Options.BomSets.Items.Add(Host<Melnotro.ActiveBOM.Options.IBomSet>(("Name", "Purchase"), ("ViewMode", BomViewMode.Flat),
                ("SortOrder", new[] { Tuple.Create("Designator", System.ComponentModel.ListSortDirection.Descending) })));
            manager.IssueLevels.Add(Host<IBomCheckIssueLevel>(("Check", Host<IBomCheck>(("Id", "MissingSupplier"))), ("Level", BomIssueLevel.Error)));
            // The key is the row's catalog id, which BomBuilder makes from "CI-" and the row's
            // first entry.
            manager.Solutions["CI-Designator=U1"] = new[] { Solution("Acme", Choice("Shop", 2, 5), Choice("Store", 1, -1)), Solution("Other") }.ToList();

            var bom = ExportAndLoad(manager);

            Assert.Equal("Value", bom.ColumnAliases["Comment"]);
            Assert.Equal((ViewMode.Flat, SortDirection.Desc), (bom.BomSets[0].ViewMode, bom.BomSets[0].SortOrder[0].SortDirection));
            Assert.Equal(("MissingSupplier", IssueLevel.Error), (bom.IssueLevels[0].CheckId, bom.IssueLevels[0].IssueLevel));
            var item = Assert.Single(bom.Items);
            var manufacturer = Assert.Single(item.Manufacturers);
            // The NotRecommended lifecycle status maps to NRND.
            Assert.Equal(("Acme", LifecycleStatusId.NRND), (manufacturer.Name, manufacturer.LifecycleStatus));
            var supplier = Assert.Single(manufacturer.Suppliers);
            // "Store" has priority 1 and "Shop" priority 2, so Store is kept as the first
            // supplier. Its stock of -1 becomes null.
            Assert.Equal(("Store", (int?)null), (supplier.Name, supplier.Stock));
            Assert.Equal("", item.Parameters[ParameterName.Supplier.UnitPrice(0)]);
            Assert.Equal("MCU", item.Comment);
        }

        [Fact]
        public void PlainBomExportHoldsTheComponentParametersOnly()
        {
            var manager = BomBuilder.Manager(new[] { "Designator=R1", "Comment=1k" });

            var bom = ExportAndLoad(manager);

            var item = Assert.Single(bom.Items);
            // "#" is the row number the transforms give to the first original row; a plain manager
            // has no solutions and therefore no manufacturers.
            Assert.Equal(("R1", "1", 0), (item.Designator, item.Parameters["#"], item.Manufacturers.Count));
            Assert.False(item.Parameters.ContainsKey(ParameterName.Manufacturer.Name(0)));
        }
    }
}
