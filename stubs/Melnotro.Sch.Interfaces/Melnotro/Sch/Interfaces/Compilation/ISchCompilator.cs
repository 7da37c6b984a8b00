// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.ISchCompilator.
namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface ISchCompilator
    {
    }
}
