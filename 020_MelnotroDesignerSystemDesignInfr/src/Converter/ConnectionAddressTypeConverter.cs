/*
 * An AutoMapper type converter that turns a logical document into its connection manager rows, one
 * per physical connection, in the document's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;
using Melnotro.Infrastructure.Composition;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Converter
{
    /// <summary>
    /// One connection manager row per physical connection of the document.
    /// </summary>
    internal class ConnectionAddressTypeConverter : ITypeConverter<Tuple<LogicalDocument, IComponentCompositionService>, IEnumerable<ConnectionAddressModel>>
    {
        public IEnumerable<ConnectionAddressModel> Convert(Tuple<LogicalDocument, IComponentCompositionService> source, IEnumerable<ConnectionAddressModel> destination, ResolutionContext context)
        {
            // Each wrapper is mapped through the context's mapper, so the maps configured for
            // ConnectionAddressModel, such as its resolvers, apply. ToList materializes the rows
            // at once rather than re-mapping them each time the result is enumerated.
            return source.Item1.PhysicalConnections.Select(wrapper => context.Mapper.Map<ConnectionAddressModel>(wrapper)).ToList();
        }
    }
}
