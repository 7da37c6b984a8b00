/*
 * Holds the settings for turning the rows of a data source table into components; the base table
 * keeps the source and the name.
 */
namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A table whose rows become components: one a key parameter value.
    /// </summary>
    public class ComponentDataSourceTable : DataSourceTable
    {
        /// <summary>
        /// Only the data source and name go to the base; every setting below stays null or false
        /// until assigned.
        /// </summary>
        public ComponentDataSourceTable(DataSource dataSource, string name)
            : base(dataSource, name)
        {
        }

        public string KeyParameter { get; set; }

        public string ComponentType { get; set; }

        public string ComponentTemplate { get; set; }

        public string RevisionNamingScheme { get; set; }

        public string LifeCycleDefinition { get; set; }

        public string FolderPath { get; set; }

        public bool KeepLifecycleState { get; set; }
    }
}
