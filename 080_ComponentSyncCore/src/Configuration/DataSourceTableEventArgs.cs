/*
 * Carries one data source table to an event's handlers; the table is fixed at construction.
 */
using System;

namespace ComponentSync.Core.Configuration
{
    public class DataSourceTableEventArgs : EventArgs
    {
        public DataSourceTableEventArgs(DataSourceTable table)
        {
            Table = table;
        }

        public DataSourceTable Table { get; }
    }
}
