/*
 * MEF exports this class as IMapperFactory. It turns each MapperDestination into its AutoMapper
 * configuration and keeps the resulting IMapper, so every GetMapper call for that destination on
 * this instance returns the same mapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AutoMapper;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Dialogs;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.PrimitiveDefaults;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping
{
    /// <summary>
    /// Hands out one mapper per destination, each built once from its configuration.
    /// </summary>
    [Export(typeof(IMapperFactory))]
    public class MapperFactory : IMapperFactory
    {
        /// <summary>
        /// The cache is filled lazily. A destination never asked for never gets its configuration
        /// built.
        /// </summary>
        private readonly Dictionary<MapperDestination, IMapper> mappers = new Dictionary<MapperDestination, IMapper>();

        public IMapper GetMapper(MapperDestination destination)
        {
            // The mapper is built only on a cache miss, and the assignment stores it in the cache
            // and in the local in one step.
            if (!mappers.TryGetValue(destination, out var mapper))
                mappers[destination] = mapper = CreateConfiguration(destination).CreateMapper();
            return mapper;
        }

        private static MapperConfiguration CreateConfiguration(MapperDestination destination)
        {
            switch (destination)
            {
                case MapperDestination.ViewModel:
                    return new DialogMappingConfiguration();
                case MapperDestination.Serialization:
                    return new SerializationConfiguration();
                case MapperDestination.Template:
                    return new TemplateMappingConfiguration();
                case MapperDestination.PrimitiveDefaults:
                    return new PrimitiveDefaultsConfiguration();
                default:
                    // This branch is reached only by a value outside the declared members, such as
                    // an integer cast to the enum.
                    throw new ArgumentOutOfRangeException(nameof(destination), destination, null);
            }
        }
    }
}
