// Stand-in for the host BOM engine's Melnotro.BOM.BomManager: a manager over one repository.
using Melnotro.BOM.Repository;

namespace Melnotro.BOM
{
    public class BomManager : IBomManager
    {
        public BomManager(IBomRepository repository)
        {
            Repository = repository;
        }

        public IBomRepository Repository { get; }
    }
}
