// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.ITransmissionLine.
namespace Melnotro.LayerStackManager
{
    public interface ITransmissionLine
    {
    }
}
