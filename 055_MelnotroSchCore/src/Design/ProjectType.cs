
namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Kind of project; eUnknown is the default.
    /// </summary>
    public enum ProjectType
    {
        eUnknown,       // project type is not determined
        eRegular,
        eFreeDocuments,
        eTemporary,
        // The compiler's name for a regular project, whose structure is the logical design.
        Logical = eRegular
    }
}
