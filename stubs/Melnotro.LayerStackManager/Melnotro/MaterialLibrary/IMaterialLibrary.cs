// Stand-in for the host's Melnotro.MaterialLibrary.IMaterialLibrary: the stackup materials.
namespace Melnotro.MaterialLibrary
{
    public interface IMaterialLibrary
    {
    }
}
