/*
 * Holds the fixed English texts shown by the synchronization windows, as read-only static
 * properties. Names follow the view or view model that uses them, and a 0 in a name marks a {0}
 * placeholder to fill with string.Format before the text is shown.
 */
namespace ComponentSync.Server.Resources
{
    /// <summary>
    /// The messages the synchronization windows show.
    /// </summary>
    public static class LocalizedStrings
    {
        public static string DatabaseDataSourceProperties_Error_CannotLoadListOfTableFor0 => "Cannot load the list of tables for '{0}'.";
        public static string DatabaseDataSourceProperties_Title_0Database => "{0} Database";
        public static string DataSourceTableProperties_Title_0Table => "{0} Table";
        public static string ParameterMappingEditor_Error_OnlyOneParameterWithName0CanBeAdded => "Only one parameter with name '{0}' can be added.";
        public static string ParameterMappingEditor_Error_ParameterNameIsRequired => "Parameter name is required.";
        /// <summary>
        /// This text holds a {0} although its name has no 0, so the text, not the name, tells
        /// whether to format it.
        /// </summary>
        public static string ParameterMappingEditor_Error_TemplateParameterIsRequired => "Template parameter '{0}' is required.";
        public static string PriceBreaksMappingEditor_Error_ColumnMustBeSpecified => "Column must be specified.";
        public static string PriceBreaksMappingEditor_Error_NonUniqueQuantity => "Quantity must be unique.";
        public static string PriceBreaksMappingEditor_Error_QuantityMustBeGreaterThenOne => "Quantity must be greater than 1.";
        public static string DestinationViewModel_ErrorLoadingDataFromServer => "An error occurred while loading data from the server.";
        public static string DestinationViewModel_Server0DoesntAllowComponentSynchronization => "Server '{0}' doesn't allow component synchronization.";
        public static string DestinationViewModel_Server0DoesntSupportComponentSynchronization => "Server '{0}' doesn't support component synchronization.";
        /// <summary>
        /// This text ends with "or", so it is shown before a further message and formatted with its
        /// own argument.
        /// </summary>
        public static string DestinationView_Message_PleaseConnectTo0_Or => "Please connect to '{0}' or";
        public static string DestinationView_Message_PleaseConnectToAWorkspace => "Please connect to a workspace.";
        public static string DestinationView_Message_PleaseConnectToTheWorkspace => "Please connect to the workspace.";
        /// <summary>
        /// This text holds its own {0} and is formatted apart from any other message.
        /// </summary>
        public static string DestinationView_Message_To0 => "to '{0}'.";
        public static string SynchronizationWindow_Error_UnexpectedError => "An unexpected error occurred.";
        public static string SynchronizationWindow_ErrorsOccurredWhileSendingDataToServer => "Errors occurred while sending data to the server.";
        public static string SynchronizationWindow_Message_Starting => "Starting...";
        public static string SynchronizationWindow_Message_Stopped => "Stopped.";
        public static string SynchronizationWindow_Message_StoppingSynchronization => "Stopping the synchronization...";
        public static string SynchronizationWindow_SynchronizationAccomplishedSuccessfully => "Synchronization accomplished successfully.";
        public static string SynchronizationWindow_SynchronizationFinished => "Synchronization finished.";
    }
}
