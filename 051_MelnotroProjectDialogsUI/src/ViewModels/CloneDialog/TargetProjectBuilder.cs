/*
 * Copies the fields of the cloned-project details view model into a ClonedManagedProject and maps
 * each project parameter to a name and value pair.
 */
using System.IO;
using System.Linq;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog
{
    /// <summary>
    /// Builds a target project while cloning
    /// </summary>
    public class TargetProjectBuilder
    {
        public ClonedManagedProject Build(ClonedProjectDetailsViewModel viewModel)
        {
            return new ClonedManagedProject
                {
                    Name = viewModel.Name,
                    Description = viewModel.Description,

                    RepositoryPath = viewModel.IsRepositoryFolderAvailable ? viewModel.RepositoryFolder : string.Empty,
                    ServerFolder = viewModel.ServerFolder,
                    WorkingCopyDir = Path.Combine(viewModel.LocalStorage, viewModel.Name),
                    VcsDesignVault = viewModel.Repository?.Provider,

                    Parameters = BuildParameters(viewModel.GetProjectParameters())
                };
        }


        private ManagedProjectParameter[] BuildParameters(Interfaces.ProjectParameter[] parameters)
        {
            // Produces one entry per parameter, in the same order as the input.
            return parameters.Select(p => new ManagedProjectParameter()
                {
                    ParameterName = p.Name,
                    ParameterValue = p.Value
                }).ToList().ToArray();
        }
    }
}
