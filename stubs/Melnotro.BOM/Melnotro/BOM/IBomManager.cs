// Stand-in for the host BOM engine's Melnotro.BOM.IBomManager.
namespace Melnotro.BOM
{
    public interface IBomManager
    {
    }
}
