// Stand-in for the host's Melnotro.Dxp.Interfaces.IImageService.
namespace Melnotro.Dxp.Interfaces
{
    public interface IImageService
    {
        string GetIconPathFromProjectFileName(string fileName, ImageSize size, bool isManagedProj, bool isActiveConnection);

        string GetIconPathFromDocumentKind(string documentKind, ImageSize size = default);
    }
}
