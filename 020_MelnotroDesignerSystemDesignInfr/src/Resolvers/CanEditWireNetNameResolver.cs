using AutoMapper;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Resolvers
{
    /// <summary>
    /// A net name can be edited only on a wire that physically exists.
    /// </summary>
    internal class CanEditWireNetNameResolver : IValueResolver<PhysicalConnectionWrapper, ConnectionAddressModel, bool>
    {
        public bool Resolve(PhysicalConnectionWrapper source, ConnectionAddressModel destination, bool destMember, ResolutionContext context)
        {
            return source.PhysicalConnection != null;
        }
    }
}
