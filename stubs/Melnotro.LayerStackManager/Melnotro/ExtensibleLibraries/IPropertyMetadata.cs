// Stand-in for the host's Layer Stack Manager engine type Melnotro.ExtensibleLibraries.IPropertyMetadata.
namespace Melnotro.ExtensibleLibraries
{
    public interface IPropertyMetadata
    {
        IPropertyId Id { get; }
    }
}
