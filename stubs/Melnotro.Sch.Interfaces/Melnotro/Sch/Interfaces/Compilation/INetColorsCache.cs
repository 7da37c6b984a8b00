// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.INetColorsCache.
namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface INetColorsCache
    {
        bool TryGetNetColor(string uniqueId, out uint netColor);
    }
}
