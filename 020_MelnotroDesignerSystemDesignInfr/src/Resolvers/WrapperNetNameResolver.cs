/*
 * An AutoMapper value resolver that fills a connection manager row's string member directly from
 * the physical connection wrapper's NetName, ignoring the destination's current value.
 */
using AutoMapper;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Resolvers
{
    /// <summary>
    /// The net name of the wire.
    /// </summary>
    internal class WrapperNetNameResolver : IValueResolver<PhysicalConnectionWrapper, ConnectionAddressModel, string>
    {
        public string Resolve(PhysicalConnectionWrapper source, ConnectionAddressModel destination, string destMember, ResolutionContext context)
        {
            return source.NetName;
        }
    }
}
