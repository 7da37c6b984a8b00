namespace Melnotro.Edp.UI.Wrappers.SCH
{
    /// <summary>
    /// Defines the structure for components from a schematic library.
    /// </summary>
    public interface ISchComponentData
    {
        /// <summary>
        /// Gets the library identifier.
        /// </summary>
        /// <value>A value containing the library identifier title. In the case of a database library this will be the table name.</value>
        string LibraryIdentifier { get; }

        /// <summary>
        /// Gets the path to the library.
        /// </summary>
        /// <value>The path pointing to the library file, data source or URL.</value>
        string LibraryPath { get; }

        /// <summary>
        /// Gets the source library name.
        /// </summary>
        /// <value>The source library name.</value>
        string SourceLibraryName { get; }

        /// <summary>
        /// Gets the design item id of the item.
        /// </summary>
        /// <value>The design item id.</value>
        string DesignItemId { get; }

        /// <summary>
        /// Gets the database table name the component was placed from.
        /// </summary>
        /// <value>The database table name or null if no database table was used.</value>
        string DatabaseTableName { get; }

        /// <summary>
        /// Gets the vault GUID; this uniquely identifies the vault on the EDP server.
        /// </summary>
        /// <value>The vault unique identifier.</value>
        string VaultGUID { get; }

        /// <summary>
        /// Gets the system-specific revision unique number.
        /// </summary>
        /// <value>The design item revision unique identifier.</value>
        string RevisionGUID { get; }
    }
}
