/*
 * Holds the three GUID strings of a library reference. IsEmpty is true only when all three are
 * null or empty. Equals compares all three pairwise with SameText.
 */
using Melnotro.Comparison.Helpers;

namespace Melnotro.Comparison.Contracts.Report
{
    public class LibraryLink
    {
        public string VaultGUID { get; set; }

        public string ItemGUID { get; set; }

        public string RevisionGUID { get; set; }

        public bool IsEmpty => string.IsNullOrEmpty(VaultGUID) && string.IsNullOrEmpty(ItemGUID) &&
                               string.IsNullOrEmpty(RevisionGUID);

        public bool Equals(LibraryLink otherLink)
        {
            // otherLink must not be null, because its properties are read directly.
            return otherLink.VaultGUID.SameText(VaultGUID) && otherLink.ItemGUID.SameText(ItemGUID) &&
                   otherLink.RevisionGUID.SameText(RevisionGUID);
        }
    }
}
