using System;
using System.Collections.Generic;

namespace ComponentSync.Core.Data
{
    /// <summary>
    /// The column names and rows of a table; the rows are read while they are enumerated, and disposing releases what reads them.
    /// </summary>
    public class DataSourceTableData : IDisposable
    {
        private readonly IDisposable[] owned;

        public DataSourceTableData(string[] header, IEnumerable<object[]> rows, params IDisposable[] owned)
        {
            ColumnNames = header;
            Rows = rows;
            this.owned = owned;
        }

        public string[] ColumnNames { get; }

        public IEnumerable<object[]> Rows { get; }

        public void Dispose()
        {
            foreach (var item in owned)
            {
                item?.Dispose();
            }
        }
    }
}
