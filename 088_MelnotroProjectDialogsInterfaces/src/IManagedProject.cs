/*
 * Read-only view of a managed project, the form IDefaultsProvider.CoerceProjectWorkingCopyDir
 * accepts: repository, identity, type and access flags.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IManagedProject
    {
        string RepositoryGuid { get; }

        string RepositoryPath { get; }

        string Guid { get; }

        string Name { get; }

        string ProjectType { get; }

        string ProjectHRID { get; }

        bool CanDownload { get; }

        bool IsSharedWithMe { get; }
    }
}
