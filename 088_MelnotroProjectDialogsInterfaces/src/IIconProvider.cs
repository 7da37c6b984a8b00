/*
 * Resolves image paths: a project image by name or by ProjectType, each with vault GUID and
 * managed flag, and a document-kind icon at an ImageSize.
 */
using Melnotro.Dxp.Interfaces;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IIconProvider
    {
        string GetImagePathByProjectName(string prjName, string vaultGuid, bool isManaged);

        string GetImagePathByProjectName(Enums.ProjectType type, string vaultGuid, bool isManaged);

        string GetIconPathByDocumentKind(string documentKind, ImageSize size);
    }
}
