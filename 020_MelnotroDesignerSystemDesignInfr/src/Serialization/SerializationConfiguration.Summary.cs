using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    /// <summary>
    /// Serialization domain mapping configuration (AutoMapper).
    /// </summary>
    public partial class SerializationConfiguration : MapperConfiguration
    {
    }
}
