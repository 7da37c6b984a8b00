// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.WhereUsedContentType.
namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public enum WhereUsedContentType
    {
        Undefined,
        PcbProject,
        CompModel,
        Component
    }
}
