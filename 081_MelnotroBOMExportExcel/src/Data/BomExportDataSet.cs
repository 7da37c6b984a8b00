using Melnotro.BOM.Export.Excel.Contracts.Data;
using Melnotro.BOM.Schema;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.BOM.Export.Excel.Data
{
    /// <summary>
    /// Data Set is a self-sufficient data source for exporting 
    /// </summary>
    public class BomExportDataSet : IExportDataSource
    {
        private IBomManager Manager { get; }
        private readonly IParameterList reportFields;
        private readonly Dictionary<string, ColumnDefinition> columns;

        public BomExportDataSet(IBomManager manager, IParameterList reportFields)
        {
            Manager = manager;
            this.reportFields = reportFields;
            // Cache of resolved columns keyed by the name as written in the template, ignoring
            // case.
            columns = new Dictionary<string, ColumnDefinition>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the number of rows in the dataset.
        /// </summary>
        public int RowCount => Manager.Schema.Components.Count;

        /// <summary>
        /// Attempts to get cell value by row index and column name.
        /// Returns true if the component has a parameter with that name.
        /// </summary>
        public bool TryGetRowCellValue(int rowIndex, string columnName, out object value)
        {
            value = null;
            // rowIndex must lie in 0 to RowCount - 1.
            var bomComponent = Manager.Schema.Components[rowIndex];
            if (!bomComponent.Parameters.Contains(columnName))
            {
                return false;
            }

            var parameter = bomComponent.Parameters[columnName];
            value = parameter.Value;
            return true;
        }

        /// <summary>
        /// Resolves a template column name first as a parameter name, then as an alias, both
        /// ignoring case; hits are cached.
        /// </summary>
        public bool TryGetColumnDefinition(string name, out ColumnDefinition dataColumn)
        {
            if (columns.TryGetValue(name, out dataColumn))
            {
                return true;
            }

            //  May be actual parameter name (any case)
            var paramName = Manager.Schema.ParameterDefinitions.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Name;
            //  May be grid column alias/display name (any case)
            if (paramName == null && !ExportHelper.TryGetParamNameByColumnDisplayName(Manager, name, out paramName))
            {
                return false;
            }
            dataColumn = new ColumnDefinition(paramName, ExportHelper.GetColumnDisplayName(Manager, paramName));
            // Only reached on a cache miss, so Add cannot meet a duplicate key.
            columns.Add(name, dataColumn);
            return true;
        }

        public bool TryGetFieldValue(string fieldName, out string fieldValue)
        {
            return reportFields.TryGet(fieldName, out fieldValue);
        }
    }
}
