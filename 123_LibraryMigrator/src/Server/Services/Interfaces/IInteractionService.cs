namespace LibraryMigrator.Server.Services.Interfaces
{
    /// <summary>
    /// Asks the user for what a command needs.
    /// </summary>
    public interface IInteractionService
    {
        /// <summary>The chosen file, or null when the user cancels.</summary>
        string AskSaveFileName(string filter);

        string AskOpenFileName(string filter);
    }
}
