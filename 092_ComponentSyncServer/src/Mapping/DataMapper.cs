using System.Threading.Tasks;
using ComponentSync.Core.Configuration;

namespace ComponentSync.Server.Mapping
{
    /// <summary>
    /// Maps the tables added to a configuration.
    /// </summary>
    public class DataMapper : IDataMapper
    {
        /// <summary>
        /// A component table's columns are read from its database and its mapping set to the defaults; a part table
        /// is mapped by hand.
        /// </summary>
        public async Task AutoMapTableAsync(DataSourceTable table)
        {
            if (table is ComponentDataSourceTable componentTable)
            {
                var columnNames = await Task.Run(() =>
                {
                    using (var data = table.GetDataLoader().LoadData(null, 1))
                    {
                        return data.ColumnNames;
                    }
                });
                await new DataSourceTableMapper(componentTable, columnNames).ResetMappingToDefault();
            }
        }
    }
}
