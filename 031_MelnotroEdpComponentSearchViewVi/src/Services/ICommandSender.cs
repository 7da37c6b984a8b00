namespace Melnotro.Edp.ComponentSearch.View.Services
{
    /// <summary>
    /// The host commands the panel starts.
    /// </summary>
    public interface ICommandSender
    {
        bool ShowLoginDialog();
        bool OpenReport(string searchSourceGuid);
        bool AddRemoveLibraries();
        bool CanShowMigrateLibraryDialog(string libraryPath);
        void ShowMigrateLibraryDialog(string libraryPath);
    }
}
