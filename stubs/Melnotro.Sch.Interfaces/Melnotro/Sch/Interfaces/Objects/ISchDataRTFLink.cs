// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRTFLink.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRTFLink
    {
        void SetRTFFileName(string argValue);
        void SetCollapsed(bool argValue);
    }
}
