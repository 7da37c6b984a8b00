using System;

namespace ProjectHistory
{
    /// <summary>
    /// Holds logical project info required by UI.
    /// </summary>
    public class ProjectInfo
    {
        /// <summary>
        /// Create a new instance of <see cref="ProjectInfo"/>.
        /// </summary>
        /// <param name="managedProjectGuid">GUID of managed project entity. Can be null in case Workspace or Vault is null.</param>
        /// <param name="fileName">Friendly file name of the project.</param>
        /// <param name="vaultGuid">GUID of workspace or vault containing the project. Can be empty for free projects.</param>
        /// <param name="path">Path to *.PrjPcb file.</param>
        /// <param name="projectHistoryUrl">URL to project's history page.</param>
        /// <param name="defaultPcbType">Project default pcb type.</param>
        /// <param name="canShowLocalChanges">Current project at least has one document.</param>
        public ProjectInfo(string managedProjectGuid,
                           string fileName,
                           string vaultGuid,
                           string path,
                           string projectHistoryUrl,
                           string defaultPcbType,
                           bool canShowLocalChanges)
        {
            // Optional strings are normalized to empty, so callers can test them with
            // IsNullOrEmpty without null checks.
            ManagedProjectGuid = managedProjectGuid ?? string.Empty;
            FileName = fileName ?? throw new NullReferenceException(nameof(fileName));
            VaultGuid = vaultGuid ?? string.Empty;
            Path = path ?? string.Empty;
            ProjectHistoryUrl = projectHistoryUrl ?? string.Empty;
            DefaultPcbType = defaultPcbType;
            CanShowLocalChanges = canShowLocalChanges;

            // Id prefers the project file path and falls back to the managed GUID. For example, a
            // server-only project with no local path gets its GUID as Id. The Id must be non-empty
            // because it keys the page dictionary.
            Id = string.IsNullOrEmpty(Path) ? ManagedProjectGuid : Path;
            if (string.IsNullOrEmpty(Id))
            {
                throw new ArgumentException(@"Project Id cannot be empty");
            }
        }

        public string Id { get; }
        public string ManagedProjectGuid { get; }
        public string FileName { get; }
        public string VaultGuid { get; }
        public string Path { get; }
        public string DefaultPcbType {get; }
        public bool CanShowLocalChanges { get; }
        public string ProjectHistoryUrl { get; }
        /// <summary>
        /// A project counts as connected exactly when it has a history URL.
        /// </summary>
        public bool IsConnected => !string.IsNullOrEmpty(ProjectHistoryUrl);
    }
}
