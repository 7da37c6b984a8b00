// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataTaskHolder.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataTaskHolder
    {
        void SetInstanceName(string argValue);
        void SetNameColor(uint argValue);
        void SetProcess(string argValue);
    }
}
