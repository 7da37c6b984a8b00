/*
 * Holds a data source's tables in insertion order and creates new ones through the factory bound
 * to that source. It reports each add, and each remove that succeeds, to the source's
 * configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// The tables of a data source; adding or removing one is told to the configuration's listeners.
    /// </summary>
    public class DataSourceTableCollection : IEnumerable<DataSourceTable>
    {
        private readonly List<DataSourceTable> tables = new List<DataSourceTable>();
        private readonly DataSource dataSource;
        private readonly Func<string, DataSourceTable> createTable;

        internal DataSourceTableCollection(DataSource dataSource, Func<string, DataSourceTable> createTable)
        {
            this.dataSource = dataSource;
            this.createTable = createTable;
        }

        /// <summary>
        /// The table of this full name, or null.
        /// </summary>
        public DataSourceTable this[string fullName] => tables.FirstOrDefault(t => t.FullName == fullName);

        public DataSourceTable Add(string name) => Add(null, name);

        /// <summary>
        /// The schema is set and the table listed before the configuration is told, so listeners
        /// see a finished table already in the collection. With no configuration nothing is
        /// reported, and duplicate names are never rejected.
        /// </summary>
        public DataSourceTable Add(string schema, string name)
        {
            var table = createTable(name);
            table.Schema = schema;
            tables.Add(table);
            dataSource.Configuration?.OnDataSourceTableAdded(table);
            return table;
        }

        public void Remove(string schema, string name)
        {
            // A null schema and an empty one are treated alike, the name must match exactly, and
            // only the first match is removed.
            var table = tables.FirstOrDefault(t => (t.Schema ?? string.Empty) == (schema ?? string.Empty) && t.Name == name);
            // When nothing matches, the collection is left as it was and no notification is
            // raised.
            if (table != null && tables.Remove(table))
            {
                dataSource.Configuration?.OnDataSourceTableRemoved(table);
            }
        }

        public IEnumerator<DataSourceTable> GetEnumerator() => tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
