using RT_Workspace;
using SCHInterfaces;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// Reaches the schematic object behind a design-model component.
    /// </summary>
    public static class ComponentHelper
    {
        public static bool IsOwnerDocumentLoaded(IComponent component)
        {
            return component?.DM_OwnerDocument()?.DM_DocumentIsLoaded() == true;
        }

        /// <summary>
        /// Loads the owning document when needed, as the schematic object exists only then; null
        /// without a project data model.
        /// </summary>
        public static ISchComponent GetSchComponent(IComponent component)
        {
            var owner = component?.DM_OwnerDocument();
            var dataModel = owner?.DM_Project()?.DM_DataModel();
            if (dataModel == null)
                return null;

            if (!owner.DM_DocumentIsLoaded())
                owner.DM_LoadDocument();

            dataModel.SupportsInterface(component.DM_SchHandle(), out var result);
            return result as ISchComponent;
        }
    }
}
