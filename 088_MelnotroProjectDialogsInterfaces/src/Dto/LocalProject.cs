/*
 * Local project entry returned by ILocalProjectsProvider: LocalEntity data plus a managed flag,
 * the managed project and vault GUIDs, and a ProjectType.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class LocalProject : LocalEntity
    {
        public bool IsManaged { get; set; }

        public string ManagedProjectGuid { get; set; }

        public string VaultGuid { get; set; }

        public ProjectType Type { get; set; }
    }
}
