// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataRTFLink.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRTFLink
    {
    }
}
