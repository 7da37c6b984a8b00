/*
 * Tests the "Excel" exporter, reading back what it writes with NPOI. Without a template it writes
 * a plain table with aliased headers and text cells. A template is filled at its "Field=" and
 * "Column=" marker cells, and the rows below the data move down. Each test writes to its own
 * random folder, so runs do not collide.
 */
using System;
using System.IO;
using Melnotro.BOM;
using Melnotro.BOM.Export;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Bom.Tests
{
    public class ExcelExportTests
    {
        /// <summary>
        /// Only the path is built here; Template creates the folder itself before writing.
        /// </summary>
        private static string OutputFile(string extension) => Path.Combine(Path.GetTempPath(), "BomTests", Path.GetRandomFileName(), "Board" + extension);

        private static ISheet Read(string file)
        {
            using (var stream = File.OpenRead(file))
                return WorkbookFactory.Create(stream).GetSheetAt(0);
        }

        /// <summary>
        /// Gives null for a missing row or cell, which lets tests assert that cells are empty.
        /// </summary>
        private static string Text(ISheet sheet, int row, int col) => sheet.GetRow(row)?.GetCell(col)?.ToString();

        /// <summary>An .xltx template whose one sheet, "Parts", is filled by <paramref name="fill"/>.</summary>
        private static string Template(Action<ISheet> fill)
        {
            var template = OutputFile(".xltx");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            using (var workbook = new XSSFWorkbook())
            {
                fill(workbook.CreateSheet("Parts"));
                using (var stream = File.Create(template))
                    workbook.Write(stream);
            }
            return template;
        }

        [Fact]
        public void PlainTableIsWrittenToXlsxWithAliasedHeaderAndTextValues()
        {
            // "=1+1" must arrive as text rather than a formula, and "007" must keep its leading
            // zeros.
            var manager = BomBuilder.Active(new[] { "Designator=R1", "Comment==1+1" }, new[] { "Designator=R2", "Comment=007" });
            // The second column gets twice the first column's width, so the sheet's column 1 must
            // come out wider than column 0.
            manager.Options.VisibleOrder.Add(Tuple.Create("Designator", 88));
            manager.Options.VisibleOrder.Add(Tuple.Create("Comment", 176));
            manager.Options.ColumnsAliases.Add("Comment", "Value");
            var configuration = new BomExportConfiguration { OutputFile = OutputFile(".xlsx"), FullMarkupForNotTemplatedOutput = true };

            var written = manager.Export("Excel", configuration);

            Assert.Equal(new[] { configuration.OutputFile }, written);
            var sheet = Read(configuration.OutputFile);
            // The sheet takes its name from the output file name without its extension.
            Assert.Equal("Board", sheet.SheetName);
            Assert.Equal(new[] { "Designator", "Value", "R1", "=1+1", "R2", "007" },
                new[] { Text(sheet, 0, 0), Text(sheet, 0, 1), Text(sheet, 1, 0), Text(sheet, 1, 1), Text(sheet, 2, 0), Text(sheet, 2, 1) });
            Assert.Equal(CellType.String, sheet.GetRow(1).GetCell(1).CellType);
            // FullMarkupForNotTemplatedOutput is what gives the cells their thin borders.
            Assert.Equal(BorderStyle.Thin, sheet.GetRow(2).GetCell(1).CellStyle.BorderBottom);
            Assert.True(sheet.GetColumnWidth(1) > sheet.GetColumnWidth(0));
        }

        [Fact]
        public void TemplateIsFilledAtItsFieldAndColumnMarkersAndGrowsForTheRows()
        {
            var template = Template(sheet =>
            {
                // Spaces around '=' in a marker are tolerated, so "Field = Title" still finds the
                // Title parameter.
                sheet.CreateRow(0).CreateCell(0).SetCellValue("Field = Title");
                sheet.GetRow(0).CreateCell(1).SetCellValue("Field=Author");
                var header = sheet.CreateRow(1);
                // Column names match without regard to case, and "Value" resolves through the
                // alias of Comment.
                header.CreateCell(0).SetCellValue("Column=designator");
                header.CreateCell(1).SetCellValue("Column=Value");
                header.CreateCell(2).SetCellValue("Column=Nope");
                // The template leaves rows 2–4 free between the header and Total. Four data rows
                // need rows 2–5, so Total must move down one row, to row 6.
                sheet.CreateRow(5).CreateCell(0).SetCellValue("Total");
            });
            var manager = BomBuilder.Active(new[] { "Designator=R1", "Comment==2*3" }, new[] { "Designator=R2" }, new[] { "Designator=R3" }, new[] { "Designator=R4" });
            manager.Options.ColumnsAliases.Add("Comment", "Value");
            var configuration = new BomExportConfiguration { OutputFile = OutputFile(".xlsx"), TemplateFilePath = template };
            configuration.Parameters["Title"] = "My board";

            manager.Export("Excel", configuration);

            var filled = Read(configuration.OutputFile);
            // A field with no matching configuration parameter is written as a not-found message
            // instead of failing the export.
            Assert.Equal(new[] { "My board", "<Parameter Author not found>" }, new[] { Text(filled, 0, 0), Text(filled, 0, 1) });
            Assert.Equal(new[] { "Designator", "Value", "#Column Name Error:' Nope" }, new[] { Text(filled, 1, 0), Text(filled, 1, 1), Text(filled, 1, 2) });
            Assert.Equal(new[] { "R1", "R2", "R3", "R4", "Total" }, new[] { Text(filled, 2, 0), Text(filled, 3, 0), Text(filled, 4, 0), Text(filled, 5, 0), Text(filled, 6, 0) });
            Assert.Equal(CellType.String, filled.GetRow(2).GetCell(1).CellType);
        }

        [Fact]
        public void TemplateWithColumnMarkersOnTwoRowsIsLeftUnchanged()
        {
            var template = Template(sheet =>
            {
                // Column markers on two different rows make the template ambiguous, so every row
                // must stay as it was and no data is written.
                sheet.CreateRow(1).CreateCell(0).SetCellValue("Column=designator");
                sheet.CreateRow(3).CreateCell(0).SetCellValue("Column=Value");
                sheet.CreateRow(5).CreateCell(0).SetCellValue("Total");
            });
            var manager = BomBuilder.Active(new[] { "Designator=R1" }, new[] { "Designator=R2" }, new[] { "Designator=R3" }, new[] { "Designator=R4" });
            var configuration = new BomExportConfiguration { OutputFile = OutputFile(".xlsx"), TemplateFilePath = template };

            manager.Export("Excel", configuration);

            var filled = Read(configuration.OutputFile);
            Assert.Equal(new[] { null, "Column=designator", null, "Column=Value", null, "Total", null },
                new[] { Text(filled, 0, 0), Text(filled, 1, 0), Text(filled, 2, 0), Text(filled, 3, 0), Text(filled, 4, 0), Text(filled, 5, 0), Text(filled, 6, 0) });
        }

        [Fact]
        public void MissingTemplateIsReportedAsAnExportError()
        {
            var configuration = new BomExportConfiguration { OutputFile = OutputFile(".xlsx"), TemplateFilePath = "/nowhere/Template.xltx" };

            // A plain manager with no rows is enough here, because the missing template is
            // detected before any data matters.
            var error = Assert.Throws<BomExportException>(() => BomBuilder.Manager().Export("Excel", configuration));

            Assert.Contains("(File does not exist)", error.Message);
        }

        /// <summary>
        /// With no template the result is .xlsx, a macro template (.xltm) gives .xlsm, and the
        /// legacy .XLT gives .xls regardless of case.
        /// </summary>
        [Theory]
        [InlineData(null, ".xlsx")]
        [InlineData("T.xltm", ".xlsm")]
        [InlineData("T.XLT", ".xls")]
        public void OutputExtensionFollowsTheTemplate(string template, string extension)
        {
            var excel = BomBuilder.Exporter("Excel");
            Assert.Equal(extension, excel.GetOutputFileExtension(new BomExportConfiguration { TemplateFilePath = template }));
        }
    }
}
