using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Uploads a file to the web viewer and answers the viewer link.
    /// </summary>
    public interface IViewerUploadService
    {
        Task<string> Upload(string pathToFile, string title);
    }
}
