/*
 * Immutable outcome for one project property from INewProjectValidator.ValidateOnServer: the
 * ProjectPropertyName, its ProjectPropertyErrorType and a suggested value, all fixed by the
 * constructor.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public class ProjectPropertyResultValidation
    {
        public ProjectPropertyResultValidation(ProjectPropertyName propertyName, ProjectPropertyErrorType errorType,
            string suggestedValue)
        {
            PropertyName = propertyName;
            ErrorType = errorType;
            SuggestedValue = suggestedValue;
        }

        public ProjectPropertyName PropertyName { get; }

        public ProjectPropertyErrorType ErrorType { get; }

        public string SuggestedValue { get; }
    }
}
