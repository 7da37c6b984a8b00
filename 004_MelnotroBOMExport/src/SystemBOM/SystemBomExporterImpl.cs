/*
 * Saves the manager's bill of materials in the SystemBom format, either to a stream the caller
 * passes in or to the configured output file. Every entry point goes through ExportToStream, which
 * uses ExportActiveBom when the manager is an ActiveBOM and ExportBom otherwise. ExportBom copies
 * only the options and each component's string parameters. ExportActiveBom also records price
 * totals, column layouts, BOM sets and check issue levels. For each component it records the first
 * solutions returned, each with its suppliers, limited by the options, and pads the item with
 * empty manufacturer and supplier slot keys. The lazily built variant list decides which variant's
 * quantity is used when asking for solutions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM;
using Melnotro.BOM.Schema;
using Melnotro.SystemBOM;

namespace Melnotro.BOM.Export.SystemBOM
{
    internal sealed class SystemBomExporterImpl : BomExporterImpl
    {
        /// <summary>
        /// Used for any column whose stored width is null, both in the visible columns and in BOM
        /// set columns.
        /// </summary>
        private const int DefaultColumnWidth = 100;

        /// <summary>
        /// Backing cache for Variants; null until that property is first read, then kept for this
        /// exporter instance.
        /// </summary>
        private List<string> variants;

        /// <summary>
        /// Writes into the stream the caller passes in; this overload neither opens nor disposes
        /// it.
        /// </summary>
        public override void Export(Stream stream)
        {
            ExportToStream(stream);
        }

        public override string[] Export()
        {
            // The file stream is disposed when the using block ends, after SystemBom.Save has
            // written to it.
            using (var stream = FileUtils.CreateWithDirectories(Configuration.OutputFile))
            {
                ExportToStream(stream);
                return new[] { Configuration.OutputFile };
            }
        }

        public override async Task<string[]> ExportAsync()
        {
            using (var stream = FileUtils.CreateWithDirectories(Configuration.OutputFile))
            {
                await ExportToStreamAsync(stream).ConfigureAwait(false);
                return new[] { Configuration.OutputFile };
            }
        }

        public override bool SupportsTemplate
        {
            get { return false; }
        }

        private void ExportToStream(Stream stream)
        {
            if (Manager.IsActiveBom())
            {
                ExportActiveBom(Manager.AsActiveBom(), stream);
                return;
            }

            ExportBom(Manager, stream);
        }

        private Task ExportToStreamAsync(Stream stream)
        {
            // The synchronous export runs inside a task started by Task.Factory.StartNew.
            // ExportAsync awaits this task before leaving its using block, so the stream stays
            // open for the whole save, and any exception from ExportToStream surfaces at that
            // await.
            return Task.Factory.StartNew(() => ExportToStream(stream));
        }

        private void ExportBom(IBomManager manager, Stream stream)
        {
            var systemBom = new SystemBom
            {
                ProductionQuantity = (uint)manager.Options.ProductionQuantity,
                Currency = manager.Options.Currency,
                MultiVariant = manager.Options.MultiVariant
            };

            foreach (var component in manager.Schema.Components)
            {
                var item = new BomItem();
                foreach (IBomParameter parameter in component.Parameters)
                {
                    // Setting through the indexer means a later parameter with the same name
                    // overwrites an earlier one in the item.
                    item.Parameters[parameter.Name] = parameter.StrValue;
                }
                systemBom.Items.Add(item);
            }

            systemBom.Save(stream);
        }

        private IEnumerable<string> Variants
        {
            get
            {
                // Built on first use and reused on every later call. In multi-variant mode the
                // list holds null followed by every manager variant. Otherwise it holds only the
                // configured variant name.
                if (variants == null)
                {
                    variants = new List<string>();
                    if (Manager.Options.MultiVariant)
                    {
                        variants.Add(null);
                        variants.AddRange(Manager.Variants);
                    }
                    else
                    {
                        variants.Add(Manager.Options.VariantName);
                    }
                }
                return variants;
            }
        }

        private void ExportActiveBom(IActiveBomManager manager, Stream stream)
        {
            var systemBom = new SystemBom
            {
                ProductionQuantity = (uint)manager.Options.ProductionQuantity,
                Currency = manager.Options.Currency,
                MultiVariant = manager.Options.MultiVariant,
                ActualPriceTotal = manager.Schema.Totals.FloatValue["ActualPriceTotal"],
                ActualPricePerBoard = manager.Schema.Totals.FloatValue["ActualPricePerBoard"],
                TargetPriceTotal = manager.Schema.Totals.FloatValue["TargetPriceTotal"],
                TargetPricePerBoard = manager.Schema.Totals.FloatValue["TargetPricePerBoard"],
                SolutionsPerItem = manager.Options.SolutionsPerItem,
                SuppliersPerSolution = manager.Options.SuppliersPerSolution
            };

            // Aliases are stored as pairs in the options and converted to key/value pairs here, in
            // the same order.
            systemBom.ColumnAliases.AddRange(manager.Options.ColumnsAliases
                .Select(alias => new KeyValuePair<string, string>(alias.Item1, alias.Item2)));

            // One ColumnsView is made per view-mode key. Each column keeps its parameter name, and
            // a null width becomes DefaultColumnWidth (100).
            systemBom.VisibleColumns = manager.Options.VisibleColumns.Keys
                .Select(viewMode => new ColumnsView
                {
                    ViewMode = Extensions.ToSystemBom(viewMode),
                    Columns = manager.Options.VisibleColumns[viewMode]
                        .Select(column => new ColumnWidth
                        {
                            Name = column.ColumnParameterName,
                            Width = column.Width ?? DefaultColumnWidth
                        })
                        .ToList()
                })
                .ToList();

            // Each BOM set is copied with its per-view columns, sort order and filters converted
            // to SystemBom types. Missing column widths again default to 100.
            systemBom.BomSets = manager.Options.BomSets.Items
                .Select(bomSet => new BomSet
                {
                    Name = bomSet.Name,
                    ViewMode = Extensions.ToSystemBom(bomSet.ViewMode),
                    Columns = bomSet.Columns
                        .Select(columnsView => new ColumnsView
                        {
                            ViewMode = Extensions.ToSystemBom(columnsView.Key),
                            Columns = columnsView.Value
                                .Select(column => new ColumnWidth
                                {
                                    Name = column.Key,
                                    Width = column.Value ?? DefaultColumnWidth
                                })
                                .ToList()
                        })
                        .ToList(),
                    SortOrder = bomSet.SortOrder
                        .Select(sortColumn => new SortColumn
                        {
                            Name = sortColumn.Item1,
                            SortDirection = Extensions.ToSystemBom(sortColumn.Item2)
                        })
                        .ToList(),
                    FilterStrings = bomSet.FilterStrings
                        .Select(filterStringView => new FilterStringView
                        {
                            ViewMode = Extensions.ToSystemBom(filterStringView.Key),
                            FilterString = filterStringView.Value
                        })
                        .ToList(),
                    ShowNotFitted = bomSet.ShowNotFitted
                })
                .ToList();

            // Records the issue level for each BOM check, keyed by the check's Id.
            systemBom.IssueLevels = manager.GetBomCheckIssueLevels()
                .Select(issueLevel => new BomCheckIssueLevel
                {
                    CheckId = issueLevel.Check.Id,
                    IssueLevel = Extensions.ToSystemBom(issueLevel.Level)
                })
                .ToList();

            foreach (var component in manager.Schema.Components)
            {
                var item = new BomItem();

                foreach (IBomParameter parameter in component.Parameters)
                {
                    item.Parameters[parameter.Name] = parameter.StrValue;
                }

                // Adds empty entries for every manufacturer and supplier slot the options allow,
                // without overwriting parameters already copied from the component. This way every
                // item carries at least the same slot keys.
                EnsureContainsSolutionParameters(item.Parameters, manager.Options);

                var catalogItem = component.CatalogItem.AsActiveBom();
                // Solutions are requested for the first variant in which the component's quantity
                // is not zero. FirstOrDefault yields null both when no variant matches and when
                // the leading null entry matches.
                var solutions = manager.GetPrioritySolutions(catalogItem, GetVariantWithExistQuantity(component));

                var solutionCount = 0;
                foreach (var prioritySolution in solutions)
                {
                    // The counter is incremented before the comparison. With SolutionsPerItem = 2,
                    // the third solution gives 3 > 2 and ends the loop; with 0, the first solution
                    // already stops it and the item gets no manufacturers.
                    if (++solutionCount > manager.Options.SolutionsPerItem)
                        break;

                    var solution = prioritySolution.Solution;
                    var manufacturer = new ManufacturerData
                    {
                        Name = solution.Manufacturer,
                        Description = solution.Description,
                        CiivaId = solution.CiivaId,
                        Mpn = solution.ManufacturerPartNo,
                        Rank = solution.Rank,
                        LifecycleStatus = Extensions.ToSystemBom(solution.LifecycleStatusId),
                        ManufacturerUrl = OctopartApi.GetOctopartUrl(solution.Manufacturer, solution.ManufacturerPartNo),
                        PhotoUrl = solution.ProductPhotoUrl,
                        Packaging = solution.ManufacturerPackaging
                    };

                    foreach (var choice in prioritySolution.PartChoices)
                    {
                        // Priority is treated as one-based. With SuppliersPerSolution = 2,
                        // priorities 1 and 2 give 0 and 1 and are kept, while priority 3 gives 2
                        // and is skipped. This loop uses continue, so later choices are still
                        // examined.
                        if ((int)(choice.Priority - 1) >= manager.Options.SuppliersPerSolution)
                            continue;

                        var supplier = new SupplierData
                        {
                            Name = choice.PartChoice.Supplier,
                            Spn = choice.PartChoice.SupplierPartNo,
                            Pinned = choice.Pinned,
                            Priority = choice.Priority
                        };
                        // A negative available quantity is stored as a null stock value instead of
                        // a number.
                        supplier.Stock = choice.AvailableQuantity >= 0 ? choice.AvailableQuantity : (int?)null;
                        supplier.LastUpdate = choice.PartChoice.LastUpdatedAt;
                        supplier.SupplierUrl = choice.PartChoice.SupplierUrl;
                        supplier.OrderQuantity = choice.OrderQuantity;
                        supplier.UnitPrice = choice.UnitPrice;
                        supplier.OrderPrice = choice.OrderPrice;
                        supplier.Currency = choice.Currency;
                        supplier.Packaging = choice.PartChoice.SupplierPackaging;

                        manufacturer.Suppliers.Add(supplier);
                    }

                    item.Manufacturers.Add(manufacturer);
                }

                systemBom.Items.Add(item);
            }

            systemBom.Save(stream);
        }

        private string GetVariantWithExistQuantity(IBomComponent component)
        {
            // Walks the variants in list order and returns the first one whose quantity for this
            // component is not zero, or null when none is.
            return Variants.FirstOrDefault(variant => component.QuantityForVariant[variant] != 0);
        }

        private void EnsureContainsSolutionParameters(IDictionary<string, string> parameters, IActiveBomManagerOptions options)
        {
            // The slot count is SolutionsPerItem times SuppliersPerSolution, with the supplier
            // factor raised to at least 1. E.g. 2 and 3 give indexes 0–5 with both kinds of keys,
            // while 2 and 0 give indexes 0–1 with manufacturer keys only.
            for (var index = 0; index < options.SolutionsPerItem * Math.Max(1, options.SuppliersPerSolution); index++)
            {
                EnsureContainsManufacturerParameters(parameters, index);
                if (options.SuppliersPerSolution != 0)
                {
                    EnsureContainsSupplierParameters(parameters, index);
                }
            }
        }

        private void EnsureHasParameter(IDictionary<string, string> parameters, string name)
        {
            // Only a missing key is filled, with an empty string; values already present,
            // including the component's own, are left unchanged.
            if (!parameters.ContainsKey(name))
            {
                parameters[name] = string.Empty;
            }
        }

        private void EnsureContainsManufacturerParameters(IDictionary<string, string> parameters, int supplierIndex)
        {
            // The index is the flat slot index from EnsureContainsSolutionParameters, and
            // ParameterName builds each key name from it.
            EnsureHasParameter(parameters, ParameterName.Manufacturer.Name(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Manufacturer.PartNumber(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Manufacturer.Lifecycle(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Manufacturer.Packaging(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Manufacturer.CiivaId(supplierIndex));
        }

        private void EnsureContainsSupplierParameters(IDictionary<string, string> parameters, int supplierIndex)
        {
            EnsureHasParameter(parameters, ParameterName.Supplier.Name(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.PartNumber(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.Stock(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.OrderQuantity(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.UnitPrice(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.Subtotal(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.SubtotalPerBoard(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.Currency(supplierIndex));
            EnsureHasParameter(parameters, ParameterName.Supplier.Packaging(supplierIndex));
        }
    }
}
