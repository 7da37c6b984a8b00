using System.Collections.Generic;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.Exporter.UI.Models
{
    public static class Releases
    {
        /// <summary>
        /// Fills the list with the project's releases from its server, after an empty choice when
        /// addEmpty is set. Without the server the list holds only that choice.
        /// </summary>
        public static void ReloadReleases(this ICollection<RevisionModel> releases, string vaultGuid, string managedProjectGuid, bool addEmpty = false)
        {
            releases.Clear();
            if (addEmpty)
            {
                releases.Add(new RevisionModel { IsEmpty = true });
            }

            var vault = string.IsNullOrEmpty(vaultGuid) ? null : EdpHelper.GetInstalledVaultByGUID(vaultGuid);
            int count = vault?.GetProjectReleaseCount(managedProjectGuid) ?? 0;
            for (int i = 0; i < count; i++)
            {
                var release = vault.GetProjectRelease(managedProjectGuid, i);
                releases.Add(new RevisionModel
                {
                    GUID = release.GetGUID(),
                    ReleaseDate = release.GetReleaseDate(),
                    CreatedBy = release.GetCreatedBy()
                });
            }
        }
    }
}
