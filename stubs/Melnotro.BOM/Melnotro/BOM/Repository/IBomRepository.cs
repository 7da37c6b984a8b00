// Stand-in for the host BOM engine's Melnotro.BOM.Repository.IBomRepository.
namespace Melnotro.BOM.Repository
{
    public interface IBomRepository
    {
    }
}
