/*
 * Resolves icon file paths from the host image service for project files, project types and
 * document kinds. Project icons vary with whether the project is managed and whether its vault is
 * the one currently connected.
 */
using System;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.X2
{
    internal class IconProvider : IIconProvider
    {
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly ILocalProjectInfoProvider projectInfoProvider;

        public IconProvider(
            IActiveConnectionProvider activeConnectionProvider,
            ILocalProjectInfoProvider projectInfoProvider)
        {
            this.activeConnectionProvider = activeConnectionProvider;
            this.projectInfoProvider = projectInfoProvider;
        }

        public string GetImagePathByProjectName(string prjName, string vaultGuid, bool isManaged)
        {
            // Counts as connected only when a connection is active and its server GUID matches
            // vaultGuid, ignoring case. A null vaultGuid never matches a non-null server GUID.
            var connected = this.activeConnectionProvider.IsConnected &&
                            string.Equals(this.activeConnectionProvider.GetServerGuid(), vaultGuid,
                                StringComparison.OrdinalIgnoreCase);
            return DXP.GlobalVars.ImageService.GetIconPathFromProjectFileName(
                prjName,
                Dxp.Interfaces.ImageSize.Medium,
                isManaged,
                connected);
        }

        public string GetImagePathByProjectName(ProjectType type, string vaultGuid, bool isManaged)
        {
            var ext = this.projectInfoProvider.GetProjectExtensionByType(type);
            // The image service works from file names, so a placeholder name is built that carries
            // only the type's extension.
            var prjName = "Proj" + ext;
            return GetImagePathByProjectName(prjName, vaultGuid, isManaged);
        }

        public string GetIconPathByDocumentKind(string kind, Dxp.Interfaces.ImageSize size)
        {
            return DXP.GlobalVars.ImageService.GetIconPathFromDocumentKind(kind, size);
        }
    }
}
