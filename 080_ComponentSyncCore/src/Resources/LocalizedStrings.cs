/*
 * Supplies the fixed English texts of component synchronization. Texts containing {0} or {1} are
 * format strings whose arguments the caller fills in; the rest are used as they are.
 */
namespace ComponentSync.Core.Resources
{
    /// <summary>
    /// The messages component synchronization shows and logs.
    /// </summary>
    public static class LocalizedStrings
    {
        public static string Error_CannotAccessFileAsDataSourceTable => "The file cannot be accessed as a data source table.";
        public static string Error_CannotReadListOfTables => "Cannot read the list of tables: {0}";
        /// <summary>
        /// Formatting with an error message puts that message after the colon.
        /// </summary>
        public static string Error_ConnectionError => "Cannot connect to the database: {0}";
        public static string Error_DatabaseConnectionUsedInDbLibFileHasAlreadyBeenUsed => "The database connection used in the DbLib file has already been used.";
        /// <summary>
        /// Takes two arguments in order. For example, formatting with "Parts" and "timeout" gives
        /// "Cannot load data for table 'Parts': timeout".
        /// </summary>
        public static string Synchronization_Error_CannotLoadDataForTable01 => "Cannot load data for table '{0}': {1}";
        public static string Synchronization_Error_CannotLogin => "Cannot log in to the server: {0}";
        public static string Synchronization_Error_IdsNotAvailable => "The identity service of '{0}' is not available.";
        public static string Synchronization_Error_PartSyncFeatureIsNotAllowed => "Part synchronization is not allowed for '{0}'.";
        public static string Synchronization_Error_PartSyncFeatureIsNotSupported => "Part synchronization is not supported by '{0}'.";
        /// <summary>
        /// The 0 in these names marks where the argument goes. For example, formatting with "Parts"
        /// gives "Deleting all parts of 'Parts' from the server...".
        /// </summary>
        public static string Synchronization_Message_DeletingAllPartsForTable0FromServer => "Deleting all parts of '{0}' from the server...";
        public static string Synchronization_Message_DeletingMissingPartsForTable0FromServer => "Deleting the missing parts of '{0}' from the server...";
        public static string Synchronization_Message_ExtractingDataForTable0 => "Extracting data for table '{0}'...";
        public static string Synchronization_Message_LogOn => "Logging on to '{0}'...";
        /// <summary>
        /// Has no placeholder, so it can be shown without formatting.
        /// </summary>
        public static string Synchronization_Message_PlmInstanceIdCannotBeEmpty => "The PLM instance id cannot be empty.";
        public static string Synchronization_Message_SendingDataForTable0ToServer => "Sending the data of '{0}' to the server...";
    }
}
