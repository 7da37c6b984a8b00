/*
 * Fills the module and part names for the start end of a physical connection and returns the
 * connection's first pin to the base ModuleNetResolver.
 */
using Melnotro.Designer.SystemDesign.LogicalObjects.Helpers;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Dialogs
{
    internal class ModuleNetResolverFrom : ModuleNetResolver
    {
        #region Overrides of ModuleNetResolver

        protected override Pin GetPinParameters(ModuleNetModel result, UI.DataWrappers.PhysicalConnectionWrapper.PhysicalConnectionWrapper wrapper)
        {
            // If there is no start module, the name is empty.
            result.ModuleName = wrapper.FromModule?.Designator ?? string.Empty;

            // For a harness or cable, the part is the component mated to the first pin. Otherwise
            // it is the start part. A null anywhere in either chain gives "No Part".
            if (LogicalObjects.Helpers.ConnectionHelper.IsHarnessOrCable(wrapper.LogicalConnection))
                result.PartName = wrapper.FirstPin?.GetMatedComponent()?.Designator ?? "No Part";
            else
                result.PartName = wrapper.FromPart?.Designator ?? "No Part";
            return wrapper.FirstPin;
        }

        #endregion
    }
}
