using RT_VcsInterfaces;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// The host's version control design vaults as the dialogs see them; the program that opens the dialogs hands it in.
    /// </summary>
    public interface IVersionControlProvider
    {
        bool CanUpdateRepositoryList { get; set; }
        bool IsVcsEnabled();
        System.Collections.Generic.List<Repository> GetRepositories();
        IVcsDesignVault GetDesignVault(string repositoryGuid);
        string GetDesignVaultName(IManagedProject project);
        IVcsDesignVault AddVCSRepository(string name, string description, string repositoryGuid, string address,
            TProviderType providerType, TCreateKind createKind, TRepositoryType repositoryType);
        string GetDefaultWorkingCopyDir(IManagedProject project, bool askUserForCustomPath, string selectedDir, out bool isExternal);
    }
}
