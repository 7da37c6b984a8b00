using System.IO;

namespace Melnotro.Edp.ComponentSearch.View.Services
{
    /// <summary>
    /// Sends the panel's commands through the host's message router. A command is reported as
    /// run when the server module it names is loaded.
    /// </summary>
    public class CommandSender : ICommandSender
    {
        public bool ShowLoginDialog() => Post("EDMSInterface:Signin", string.Empty);

        public bool OpenReport(string searchSourceGuid) => Post("IntegratedLibrary:LibraryReport", "LibraryGuid=" + searchSourceGuid);

        public bool AddRemoveLibraries() => Post("IntegratedLibrary:AddRemoveLibraries", string.Empty);

        public bool CanShowMigrateLibraryDialog(string libraryPath) => !string.IsNullOrEmpty(libraryPath) && File.Exists(libraryPath);

        public void ShowMigrateLibraryDialog(string libraryPath) => Post("LibraryMigrator:MigrateLibraryList", "LibraryPath=" + libraryPath);

        private static bool Post(string process, string parameters) => DXP.Utils.MessageRouterPostCommandToModule(process, ref parameters, null);
    }
}
