// Stand-in for the host's Melnotro.Edp.UI.Contracts.ComponentPreviewModel: a component's models as the preview loaded them.
using Melnotro.Edp.Interfaces.ComponentService.Data;

namespace Melnotro.Edp.UI.Contracts
{
    public class ComponentPreviewModel
    {
        public ComponentPreviewModel(ComponentDetails componentDetails, string errorMessage)
        {
            ComponentDetails = componentDetails;
            ErrorMessage = errorMessage;
        }

        public ComponentDetails ComponentDetails { get; }

        public bool IsLoaded => ComponentDetails != null;

        /// <summary>Why the component's models could not be loaded; null when nothing failed.</summary>
        public string ErrorMessage { get; }

        public bool IsSuccess => string.IsNullOrEmpty(ErrorMessage);
    }
}
