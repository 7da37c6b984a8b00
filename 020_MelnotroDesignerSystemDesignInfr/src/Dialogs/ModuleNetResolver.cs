using AutoMapper;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Dialogs
{
    /// <summary>
    /// Builds one end of a connection manager row: the subclass names the module and part and
    /// picks the pin, whose net the end shows.
    /// </summary>
    internal abstract class ModuleNetResolver : IValueResolver<PhysicalConnectionWrapper, ConnectionAddressModel, ModuleNetModel>
    {
        public ModuleNetModel Resolve(PhysicalConnectionWrapper source, ConnectionAddressModel destination, ModuleNetModel destMember, ResolutionContext context)
        {
            var result = new ModuleNetModel();
            result.NetName = GetPinParameters(result, source)?.NetName ?? string.Empty;
            return result;
        }

        protected abstract Pin GetPinParameters(ModuleNetModel result, PhysicalConnectionWrapper wrapper);
    }
}
