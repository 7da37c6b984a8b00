// Stand-in for the host's Melnotro.Dxp.Interfaces.ImageSize.
namespace Melnotro.Dxp.Interfaces
{
    public enum ImageSize
    {
        Medium,
        Highdpi,
        Size24
    }
}
