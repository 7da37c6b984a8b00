/*
 * Builds full paths to PNG icons in the host's system document images folder. Both public methods
 * look up the window kind for a document kind and use its icon name, falling back to the kind
 * itself when no window kind is found. Project icons can then gain managed and connection-state
 * suffixes. Each name finally gets an optional high-DPI suffix and the .png extension.
 */
using Melnotro.Dxp.Interfaces;
using DXP;
using System;
using System.IO;
using System.Text;

namespace Melnotro.Dxp.Classes
{
    class ImageService : IImageService
    {
        public string GetIconPathFromProjectFileName(string fileName, ImageSize size, bool isManagedProj, bool isActiveConnection)
        {
            string documentKind = GlobalVars.Client.GetDocumentKindFromDocumentFileName(fileName, false);
            var windowKind = GlobalVars.Client.GetWindowKindByName(documentKind);
            // For a project, the document kind comes from the file name first, and that kind then
            // selects the icon base name.
            var projectIconfileName = GetActualProjectIconFileName(windowKind != null ? windowKind.GetIconName() : documentKind, isManagedProj, isActiveConnection, size);

            return Path.Combine(GlobalVars.ClientApi.SpecialFolder_MelnotroSystemDocumentImages(), projectIconfileName);
        }

        public string GetIconPathFromDocumentKind(string documentKind, ImageSize size)
        {
            var windowKind = GlobalVars.Client.GetWindowKindByName(documentKind);
            var iconName = windowKind != null ? windowKind.GetIconName() : documentKind;
            string iconFileName = GetIconFileNameBySize(iconName, size);

            return Path.Combine(GlobalVars.ClientApi.SpecialFolder_MelnotroSystemDocumentImages(), iconFileName);
        }

        private string GetActualProjectIconFileName(string fileName, bool isManagedProj, bool isActiveConnection, ImageSize size)
        {
            string actualFilename = fileName;

            // The kind "UNKNOWN." maps to the generic project icon, and the managed suffixes are
            // skipped.
            if (string.Equals(fileName, "UNKNOWN.", StringComparison.OrdinalIgnoreCase))
            {
                actualFilename = "GeneralProject";
                return GetIconFileNameBySize(actualFilename, size);
            }

            if (isManagedProj)
            {
                // For example, base "Proj", managed and disconnected at high DPI, gives
                // "Proj_managed_disconnected_x2.png".
                actualFilename = isActiveConnection ? $"{fileName}_managed" : $"{fileName}_managed_disconnected";
            }
            return GetIconFileNameBySize(actualFilename, size);
        }

        private string GetIconFileNameBySize(string iconName, ImageSize size)
        {
            var iconFileNameBuilder = new StringBuilder(iconName);
            // Only Highdpi adds "_x2"; every other size uses the plain name.
            if (size == ImageSize.Highdpi)
            {
                iconFileNameBuilder.Append("_x2");
            }

            iconFileNameBuilder.Append(".png");

            return iconFileNameBuilder.ToString();
        }
    }
}
