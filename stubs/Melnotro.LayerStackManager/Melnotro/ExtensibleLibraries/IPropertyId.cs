// Stand-in for the host's Layer Stack Manager engine type Melnotro.ExtensibleLibraries.IPropertyId.
namespace Melnotro.ExtensibleLibraries
{
    public interface IPropertyId
    {
        string Name { get; }
    }
}
