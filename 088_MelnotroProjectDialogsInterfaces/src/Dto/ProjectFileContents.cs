/*
 * Result of ILocalProjectInfoProvider.GetInfo.
 */
using System;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ProjectFileContents
    {
        public string ManagedProjectGuid { get; set; }

        public string VaultGuid { get; set; }

        /// <summary>
        /// Computed on each read: true only when VaultGuid and ManagedProjectGuid are both neither
        /// null nor empty.
        /// </summary>
        public bool IsManaged => !string.IsNullOrEmpty(VaultGuid) && !string.IsNullOrEmpty(ManagedProjectGuid);

        public DateTime LastModified { get; set; }
    }
}
