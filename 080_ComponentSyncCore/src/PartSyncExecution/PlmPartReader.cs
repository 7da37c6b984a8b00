/*
 * Turns each row of a part table into a DTOPlmPart, lazily. Nothing is loaded until enumeration
 * starts, and the loaded data is disposed when enumeration ends or is abandoned. Manufacturer and
 * manufacturer part number go to their own fields; every other included parameter goes into the
 * part's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService;

namespace ComponentSync.Core.PartSyncExecution
{
    /// <summary>
    /// Reads the manufacturer parts of a table: each row is a part, its included parameters taken from the mapped columns.
    /// </summary>
    internal static class PlmPartReader
    {
        public static IEnumerable<DTOPlmPart> ReadParts(PartDataSourceTable table)
        {
            var mappings = table.ParameterMappings.Where(m => m.IsIncluded).ToList();
            var loader = table.GetDataLoader();
            using (var data = loader.LoadData())
            {
                // Column names map to positions ignoring case, so a mapping's column name need not
                // match the source's casing.
                var columns = data.ColumnNames.Select((name, index) => new { name, index })
                    .ToDictionary(c => c.name, c => c.index, StringComparer.OrdinalIgnoreCase);
                foreach (var row in data.Rows)
                {
                    var part = new DTOPlmPart();
                    foreach (var mapping in mappings)
                    {
                        // A mapping whose column is absent is skipped for every row. A row still
                        // yields a part even when no mapping applied.
                        if (!columns.TryGetValue(mapping.ColumnName, out var index))
                        {
                            continue;
                        }

                        // Database nulls become empty strings; other values go through
                        // Convert.ToString, which formats numbers and dates with the current
                        // culture.
                        var value = row[index] is DBNull ? string.Empty : Convert.ToString(row[index]);
                        if (mapping.ParameterName == PlmPartParameters.Manufacturer)
                            part.ManufacturerName = value;
                        else if (mapping.ParameterName == PlmPartParameters.ManufacturerPartNumber)
                            part.MPN = value;
                        else
                            part.Parameters[mapping.ParameterName] = value;
                    }

                    yield return part;
                }
            }
        }
    }
}
