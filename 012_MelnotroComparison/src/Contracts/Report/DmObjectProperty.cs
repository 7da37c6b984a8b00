/*
 * Names the object properties that a report can refer to.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public enum DmObjectProperty
    {
        /// <summary>
        /// Members have implicit values counting up from zero, so inserting or reordering members
        /// shifts every later number.
        /// </summary>
        Designator,
        Comment,
        Description,
        NetName,
        DesignItemId,
        LibraryLink,
        Footprint,
        VaultGUID,
        ItemGUID,
        RevisionGUID,
        Value,
        ItemName
    }
}
