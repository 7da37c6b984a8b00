// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IParameterList: report-wide values by name.
namespace Melnotro.BOM.Schema
{
    public interface IParameterList
    {
        bool TryGet(string name, out string value);
    }
}
