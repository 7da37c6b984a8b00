// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Abstractions.ITransmissionLineEditor.
namespace Melnotro.LayerStackManager.Abstractions
{
    public interface ITransmissionLineEditor
    {
    }
}
