// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Abstractions.IViaSpanEditor.
namespace Melnotro.LayerStackManager.Abstractions
{
    public interface IViaSpanEditor
    {
    }
}
