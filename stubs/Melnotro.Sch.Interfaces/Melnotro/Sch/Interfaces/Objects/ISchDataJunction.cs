// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataJunction.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataJunction : ISchDataGraphicalObject
    {
        bool GetLocked();
        void SetLocked(bool value);
    }
}
