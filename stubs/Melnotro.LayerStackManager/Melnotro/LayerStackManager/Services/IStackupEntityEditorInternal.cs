// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Services.IStackupEntityEditorInternal.
namespace Melnotro.LayerStackManager.Services
{
    public interface IStackupEntityEditorInternal
    {
    }
}
