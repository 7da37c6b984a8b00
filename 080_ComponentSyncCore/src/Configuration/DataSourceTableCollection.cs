using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ComponentSync.Core.Configuration
{
    public class DataSourceTableCollection : IEnumerable<DataSourceTable>
    {
        private readonly List<DataSourceTable> tables = new List<DataSourceTable>();
        private readonly Func<string, DataSourceTable> createTable;

        internal DataSourceTableCollection(Func<string, DataSourceTable> createTable)
        {
            this.createTable = createTable;
        }

        /// <summary>
        /// The table of this name, or null.
        /// </summary>
        public DataSourceTable this[string name] => tables.FirstOrDefault(t => t.Name == name);

        public DataSourceTable Add(string name)
        {
            var table = createTable(name);
            tables.Add(table);
            return table;
        }

        public IEnumerator<DataSourceTable> GetEnumerator() => tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
