/*
 * Fixed English texts for the project dialogs; each property returns the same literal on every
 * read.
 */
namespace Melnotro.ProjectDialogs.UI.Properties
{
    /// <summary>
    /// The dialogs' message texts; {0} is the server type name, {1} the product name.
    /// </summary>
    internal static class Resources
    {
        internal static string OpenManagedProject => "Open Managed Project";
        internal static string ChooseNewFolder => "Choose a new folder";
        internal static string IgnoreAndContinue => "Ignore and continue";
        internal static string FolderUnderVersionControlAlready => "The selected folder is already under version control.";
        /// <summary>
        /// The templates hold composite-format placeholders for a caller to fill. Only the
        /// migration information text uses both {0} and {1}, and the other texts have no
        /// placeholders.
        /// </summary>
        internal static string ProjectExternalFilesDialogMessageTemplate => "The project refers to files outside the project folder. They will not be saved to the {0}.";
        internal static string ProjectExternalFilesWarningTemplate => "Files outside the project folder will not be saved to the {0}.";
        internal static string VcsMigrationConfirmCaption => "Migrate to version control";
        internal static string VcsMigrationConfirmInformationTemplate => "The project will be moved to the {0} version control, as {1} requires.";
        internal static string VcsMigrationConfirmMessage => "The project files will be migrated. Continue?";
    }
}
