/*
 * Checks that a SystemBom written with Save loads back with its settings, column views, BOM sets,
 * items, manufacturers and suppliers intact, and that Load accepts only its own root element.
 */
using System.IO;
using System.Text;
using Melnotro.SystemBOM;
using Xunit;

namespace Bom.Tests
{
    public class SystemBomTests
    {
        [Fact]
        public void SbomXmlLoadSaveRoundTrip()
        {
            var bom = new SystemBom { ProductionQuantity = 5, Currency = "EUR", MultiVariant = true, SolutionsPerItem = 1 };
            bom.ColumnAliases["Comment"] = "Value";
            bom.VisibleColumns.Add(new ColumnsView { ViewMode = ViewMode.Flat, Columns = { new ColumnWidth { Name = "Comment", Width = 80 } } });
            bom.BomSets.Add(new BomSet { Name = "Set", SortOrder = { new SortColumn { Name = "Designator", SortDirection = SortDirection.Desc } } });
            var item = new BomItem();
            item.Parameters["Designator"] = "R1";
            // A quantity stored under "Quantity@A" belongs to variant A. There is no plain
            // Quantity, so Quantity reads 0.
            item.Parameters["Quantity@A"] = "2";
            item.Parameters["%ID%"] = "7";
            // A null stock must stay null through the round trip rather than become zero.
            item.Manufacturers.Add(new ManufacturerData { Name = "Maker", Suppliers = { new SupplierData { Name = "Shop", Stock = null, UnitPrice = 0.5 } } });
            bom.Items.Add(item);

            var stream = new MemoryStream();
            bom.Save(stream);
            var xml = Encoding.UTF8.GetString(stream.ToArray());
            stream.Position = 0;
            var loaded = SystemBom.Load(stream);

            // The saved XML must contain the GRID element, and Load expects that root.
            Assert.Contains("<GRID", xml);
            Assert.Equal((5u, "EUR", true), (loaded.ProductionQuantity, loaded.Currency, loaded.MultiVariant));
            Assert.Equal("Value", loaded.ColumnAliases["Comment"]);
            Assert.Equal(80, loaded.VisibleColumns[0].Columns[0].Width);
            Assert.Equal(SortDirection.Desc, loaded.BomSets[0].SortOrder[0].SortDirection);
            var row = Assert.Single(loaded.Items);
            Assert.Equal(("R1", "7", 2u, 0u), (row.Designator, row.Id, row.QuantityForVariant("A"), row.Quantity));
            // The variant price is quantity times unit price: 2 × 0.5 = 1.0.
            Assert.Equal(1.0, row.PriceForVariant("A"));
            Assert.Null(row.Manufacturers[0].Suppliers[0].Stock);
        }

        [Fact]
        public void LoadRefusesAnotherRootElement()
        {
            // A document with any other root element is rejected with InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => SystemBom.Load(new StringReader("<ROWS />")));
        }
    }
}
