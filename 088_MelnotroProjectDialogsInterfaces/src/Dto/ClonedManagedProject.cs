/*
 * Mutable carrier for a cloned managed project: name, description, working-copy directory,
 * repository path, server folder, the IVcsDesignVault to use and its ManagedProjectParameter
 * array.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;
using RT_VcsInterfaces;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ClonedManagedProject
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string WorkingCopyDir { get; set; }

        public string RepositoryPath { get; set; }

        public string ServerFolder { get; set; }

        public IVcsDesignVault VcsDesignVault { get; set; }

        public ManagedProjectParameter[] Parameters { get; set; }
    }
}
