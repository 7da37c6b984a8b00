// Stand-in for the host's Melnotro.Edp.Classes.Vault.VaultItemRevisionStatusUtils: the text shown for a revision status.
using Melnotro.Edp.Interfaces;

namespace Melnotro.Edp.Classes.Vault
{
    public static class VaultItemRevisionStatusUtils
    {
        public static string RevisionStatusToString(VaultItemRevisionStatus status) => status == VaultItemRevisionStatus.eNA ? string.Empty : status.ToString();
    }
}
