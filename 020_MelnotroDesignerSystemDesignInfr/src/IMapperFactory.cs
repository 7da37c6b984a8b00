/*
 * Hands out an AutoMapper mapper for a given destination.
 */
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping
{
    public interface IMapperFactory
    {
        IMapper GetMapper(MapperDestination destination);
    }
}
