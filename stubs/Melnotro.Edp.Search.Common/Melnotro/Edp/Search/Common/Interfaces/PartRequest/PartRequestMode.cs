// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.PartRequest.PartRequestMode.
namespace Melnotro.Edp.Search.Common.Interfaces.PartRequest
{
    public enum PartRequestMode
    {
        Standalone
    }
}
