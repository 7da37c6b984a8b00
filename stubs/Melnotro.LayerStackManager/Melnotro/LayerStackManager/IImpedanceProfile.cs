// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IImpedanceProfile.
namespace Melnotro.LayerStackManager
{
    public interface IImpedanceProfile
    {
    }
}
