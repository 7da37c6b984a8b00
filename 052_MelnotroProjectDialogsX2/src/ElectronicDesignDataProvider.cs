/*
 * Runs the host's clone dialog for a project. The injected mapper converts the incoming Project,
 * the host's version-control project actions show the dialog, and the values the dialog returns
 * through out parameters are packed into one OpeningManagedProject.
 */
using System;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Mappers;

namespace Melnotro.ProjectDialogs.X2
{
    internal class ElectronicDesignDataProvider : IElectronicDesignDataProvider
    {
        private readonly IEdmsObjectsMapper edmsObjectsConverter;

        public ElectronicDesignDataProvider(IEdmsObjectsMapper edmsObjectsConverter)
        {
            this.edmsObjectsConverter = edmsObjectsConverter;
        }

        /// <summary>
        /// Returns the dialog's own result. clonedProject stays null unless that result is true, so
        /// callers must check the return value before using it.
        /// </summary>
        public bool RunCloneDialog(Project sourceProject, out OpeningManagedProject clonedProject)
        {
            clonedProject = null;
            var edmsSourceProject = this.edmsObjectsConverter.ToEdms(sourceProject);
     
            RT_VcsInterfaces.IVcsDesignVault vcsDesignVault;
            string name, workingCopyDir, repositoryPath, guid, type;
            RT_CommonInterfaces.IInterfaces parameters;
            bool result = VcsBasedProjectActions.CloneDialog(
                edmsSourceProject,
                out vcsDesignVault,
                out name,
                out workingCopyDir,
                out repositoryPath,
                out guid,
                out type,
                out parameters);

            if (result)
            {
                clonedProject = new OpeningManagedProject
                {
                    Guid = guid,
                    Name = name,
                    Parameters = parameters,
                    RepositoryPath = repositoryPath,
                    Type = type,
                    VcsDesignVault = vcsDesignVault,
                    WorkingCopyDir = workingCopyDir
                };
            }

            return result;
        }

        /// <summary>
        /// Resolved from the host on every access rather than cached. A null module raises an
        /// exception, and a module that does not implement the interface fails the explicit cast
        /// instead.
        /// </summary>
        private Rt_EDesignData.IEDesignData_VcsBasedProjectActions VcsBasedProjectActions
        {
            get
            {
                var vcsBasedProjectActions = (Rt_EDesignData.IEDesignData_VcsBasedProjectActions)DXP.GlobalVars.Client.GetServerModuleByName("EDesignData");
                if (vcsBasedProjectActions == null)
                    throw new Exception("EDesignData_VcsBasedProjectActions is not available.");
                return vcsBasedProjectActions;
            }
        }
    }
}
