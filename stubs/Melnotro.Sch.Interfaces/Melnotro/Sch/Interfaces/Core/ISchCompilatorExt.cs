// Stand-in for the host's Melnotro.Sch.Interfaces.Core.ISchCompilatorExt.
namespace Melnotro.Sch.Interfaces.Core
{
    public interface ISchCompilatorExt
    {
    }
}
