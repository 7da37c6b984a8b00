/*
 * Chooses which mapping configuration a mapper is built from.
 */
namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping
{
    public enum MapperDestination
    {
        ViewModel,
        Serialization,
        Template,
        PrimitiveDefaults
    }
}
