// Stand-in for the host BOM engine's Melnotro.BOM.IBomManagerOwner: a server document that owns a BOM manager.
namespace Melnotro.BOM
{
    public interface IBomManagerOwner
    {
        IBomManager GetBomManager();
    }
}
