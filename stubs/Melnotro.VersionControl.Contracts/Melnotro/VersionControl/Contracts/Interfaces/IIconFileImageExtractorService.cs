// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IIconFileImageExtractorService.
using System.Windows.Media.Imaging;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IIconFileImageExtractorService
    {
        BitmapImage GetImageFromFileName(string fileName, bool small);
    }
}
