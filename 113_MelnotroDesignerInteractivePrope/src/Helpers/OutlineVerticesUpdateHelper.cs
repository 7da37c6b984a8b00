/*
 * Applies edits to a PCB polygon's outline vertices and moves those vertices to and from CSV
 * files. Edits are applied in two passes: inserts go through a caller-supplied callback, then
 * updates are matched by source object or by index. Export renders the grid view into memory,
 * marks each cell with tildes and turns them into double quotes before saving. Import checks the
 * file's shape, removes every current vertex, then builds one vertex per data row, reporting each
 * change to an optional command sink.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Implementation;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Helpers
{
    public class OutlineVerticesUpdateHelper
    {
        private const string CsvFileFilter = "CSV (Comma Delimited) (*.csv)|*.CSV";
        /// <summary>
        /// Alternatives are tried left to right, so "mils" is matched before "mil" and "mms" before
        /// "mm"; every match in the string is removed.
        /// </summary>
        private static readonly Regex unitRegex = new Regex(@"(?<measurement>mils|mms|mm|mil)");

        #region Polygon Segments update


        public static void UpdateVertexes(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, List<PcbPolyEdgeEditingResult> items, Action<int> addVertex)
        {
            // Inserts run before updates, so vertices that addVertex puts into polySegments are
            // present when an update looks one up by index; items with any other operation are not
            // handled in either pass.
            foreach (var item in items.Where(x => x.Operation == Operation.Insert))
            {
                addVertex(item.Index);
            }

            UpdateOutlineVerticesImpl(polySegments, items);
        }

        private static void UpdateOutlineVerticesImpl(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, List<PcbPolyEdgeEditingResult> items)
        {
            foreach (var item in items.Where(x => x.Operation == Operation.Update))
            {
                PcbPolyEdgeInterfaceWrapper polySegment = null;
                if (item.SourceObject != null)
                {
                    // A source object is matched by Equals first; the index is a fallback only
                    // when there is no source object or no match, and an item matching nothing is
                    // skipped.
                    polySegment = polySegments.FirstOrDefault(x => x.Equals(item.SourceObject));
                }

                if (polySegment == null)
                {
                    polySegment = polySegments.FirstOrDefault(x => x.Index == item.Index);
                }

                if (polySegment != null)
                {
                    // A null X, Y or Angle leaves that property unchanged, so an item can change
                    // just one coordinate.
                    if (item.X != null)
                    {
                        polySegment.X = item.X;
                    }

                    if (item.Y != null)
                    {
                        polySegment.Y = item.Y;
                    }

                    if (item.Angle != null)
                    {
                        polySegment.Angle = item.Angle.Value;
                    }
                }
            }
        }

        private static string GetValueWithoutMeasurement(string strValue, MeasurementSystem system)
        {
            // Surrounding double quotes, as written by ExportToCsv, are trimmed before the
            // converter runs; any unit text left in its result is then stripped by unitRegex.
            var value = ValueToActualValueMeasurementConverter.Convert(strValue?.Trim('"'), system);
            if (unitRegex.IsMatch(value))
            {
                value = unitRegex.Replace(value, string.Empty);
            }

            return value;
        }

        public static PcbPolyEdgeInterfaceWrapper AddVertexes(string key, string[] rowParts, IMeasurementSystemProvider measurementProvider)
        {
            // A row needs exactly four fields, in the order index, X, Y, angle; any other count
            // yields null and the caller skips the row.
            if (rowParts == null || rowParts.Length != 4)
            {
                return null;
            }

            var system = measurementProvider.MeasurementSystem;
            // A field that fails to parse is not reported: TryParse leaves its value at 0.
            int.TryParse(GetValueWithoutMeasurement(rowParts[0], system), NumberStyles.Number, CultureInfo.InvariantCulture, out int index);
            decimal.TryParse(GetValueWithoutMeasurement(rowParts[1], system), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal x);
            decimal.TryParse(GetValueWithoutMeasurement(rowParts[2], system), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal y);
            double.TryParse(GetValueWithoutMeasurement(rowParts[3], system), NumberStyles.Number, CultureInfo.InvariantCulture, out double angle);
            // Index and OriginalIndex start equal; X and Y are converted from the current
            // measurement system to internal units and truncated to int.
            PcbPolyEdgeInterfaceWrapper vertex = new PcbPolyEdgeInterfaceWrapper(key, measurementProvider)
            {
                Index = index,
                OriginalIndex = index,
                Angle = angle,
                X = (int)Converter.MeasurementSystemToInternal(x, system),
                Y = (int)Converter.MeasurementSystemToInternal(y, system)
            };
            return vertex;
        }

        public static void ExportToCsv(TableView view, MeasurementSystem measurementSystem)
        {
            var saveFileDialog = new SaveFileDialogService
            {
                Title = "Export Outline Vertices",
                Filter = CsvFileFilter,
                DefaultFileName = "Outline Vertices",
                DefaultExt = ".csv"
            };

            // QuoteStringsWithSeparators is off, so quoting comes only from the tilde markers
            // added in CustomizeCell.
            var options = new CsvExportOptionsEx
            {
                ExportType = DevExpress.Export.ExportType.DataAware,
                Encoding = Encoding.Unicode,
                QuoteStringsWithSeparators = false
            };

            options.CustomizeCell += args =>
            {
                var value = args.Value?.ToString() ?? string.Empty;
                if (args.AreaType == DevExpress.Export.SheetAreaType.DataArea)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Non-empty data values go through Converter.ParseValueFromString, which
                        // may rewrite value and measurementSystem through its ref arguments before
                        // the value is wrapped.
                        Converter.ParseValueFromString(value, ref measurementSystem, ref value);
                    }

                    args.Value = $"~{value}~";
                }

                if (args.AreaType == DevExpress.Export.SheetAreaType.Header)
                {
                    args.Value = $"~{args.Value?.ToString()}~";
                }

                // Marks the cell as handled so the exporter uses the value set here.
                args.Handled = true;
            };

            if (saveFileDialog.ShowDialog())
            {
                // The view is exported to memory first so the tildes can be replaced before the
                // file is written; with a null view the saved file is empty.
                var memory = new MemoryStream();
                view?.ExportToCsv(memory, options);
                memory.Flush();
                // Rewinding is needed because the export leaves the position at the end, where the
                // reader would find nothing.
                memory.Position = 0;
                using (StreamReader reader = new StreamReader(memory, options.Encoding))
                {
                    var content = reader.ReadToEnd();
                    // Every tilde becomes a double quote, so each header and data cell ends up
                    // quoted; for example, ~Index~ becomes "Index".
                    content = content.Replace("~", "\"");
                    File.WriteAllText(saveFileDialog.GetFullFileName(), content);
                }
            }
        }

        public static void ImportFromCsv(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, IMeasurementSystemProvider measurementProvider, Action<IAccumulableCommandDescriptor> submitAction = null)
        {
            var openFileDialog = new OpenFileDialogService
            {
                Title = "Import Outline Vertices",
                Filter = CsvFileFilter
            };

            if (openFileDialog.ShowDialog())
            {
                try
                {
                    var rows = File.ReadAllLines(openFileDialog.GetFullFileName());
                    // At least three rows are required, each containing a comma, with at least one
                    // four-field vertex row; anything else leaves the existing vertices untouched.
                    var contentAsExpected = rows.Length >= 3 && rows.All(x => x?.Contains(",") ?? false)
                        && rows.Any(x => !x.Contains("Index") && x.Split(',').Length == 4);
                    if (!contentAsExpected)
                    {
                        //Choosen file has unappropriate content
                        return;
                    }

                    // Every current vertex is removed, highest index first. Each one records its
                    // current index as OriginalIndex and drops its event subscriptions before a
                    // removal command is reported.
                    var vertexes = polySegments.OrderByDescending(x => x.Index);
                    foreach (var vertex in vertexes)
                    {
                        polySegments.Remove(vertex);
                        vertex.OriginalIndex = vertex.Index;
                        vertex.UnsubscribeEvents();
                        submitAction?.Invoke(new RemovePcbPolygonSegmentAccumulableCommandDescriptor(Guid.NewGuid().ToString(), vertex));
                    }

                    foreach (var row in rows)
                    {
                        // Header rows are recognised by containing "Index" and are skipped, as are
                        // rows that AddVertexes rejects; each kept row gets a new key shared by
                        // the vertex and its add command.
                        if (!row.Contains("Index"))
                        {
                            var rowParts = row?.Split(',');
                            var key = Guid.NewGuid().ToString();
                            var vertex = AddVertexes(key, rowParts, measurementProvider);
                            if (vertex != null)
                            {
                                polySegments.Add(vertex);
                                submitAction?.Invoke(new AddPcbPolygonSegmentAccumulableCommandDescriptor(key, vertex));
                            }
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Only IOException is caught and shown here; other exceptions propagate to the
                    // caller.
                    MessageBox.ShowError(ex.Message, "Error");
                }
            }
        }

        #endregion
    }
}
