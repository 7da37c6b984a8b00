/*
 * Data for a managed project being opened: GUID, name and type strings, an IInterfaces parameter
 * set, working-copy directory, repository path and IVcsDesignVault;
 * IElectronicDesignDataProvider.RunCloneDialog hands one out.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;
using RT_CommonInterfaces;
using RT_VcsInterfaces;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class OpeningManagedProject
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public IInterfaces Parameters { get; set; }

        public string WorkingCopyDir { get; set; }

        public string RepositoryPath { get; set; }

        public IVcsDesignVault VcsDesignVault { get; set; }
    }
}
