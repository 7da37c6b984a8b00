/*
 * Result of IProjectsProvider.ValidateAddProjectAsync: a pass flag and suggested project name,
 * folder path and repository path.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public class ValidationResultAddProject
    {
        public bool ValidationResult { get; set; }
        public string SuggestionProjectName { get; set; }
        public string SuggestionFolderPath { get; set; }
        public string SuggestionRepositoryPath { get; set; }
    }
}
