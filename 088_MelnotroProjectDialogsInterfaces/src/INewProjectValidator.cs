/*
 * Checks new-project input: one server call for a set of properties, plus name and folder checks
 * that return a bool and an error text through out.
 */
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface INewProjectValidator
    {
        /// <summary>
        /// Takes values keyed by ProjectPropertyName and returns ProjectPropertyResultValidation
        /// entries, each able to carry a suggested value.
        /// </summary>
        IList<ProjectPropertyResultValidation> ValidateOnServer(IDictionary<Enums.ProjectPropertyName, string> inParams);

        bool ValidateProjectName(string projectName, out string error);

        bool ValidateRepositoryFolder(string folderName, out string error);

        bool ValidateServerFolder(string folderName, out string error);
    }
}
