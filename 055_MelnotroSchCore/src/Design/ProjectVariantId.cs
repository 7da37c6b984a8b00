/*
 * Identifies a project variant by its unique id and description, with equality and hashing that
 * both ignore case, so the struct can serve as a dictionary key.
 */
namespace Melnotro.Sch.Core.Design;

using System;

public readonly struct ProjectVariantId : IEquatable<ProjectVariantId>
{
    #region Constructors

    public ProjectVariantId(string uniqueId, string description)
    {
        // Null is rejected, so an instance made by this constructor has non-null strings for
        // Equals and GetHashCode.
        UniqueId = uniqueId ?? throw new ArgumentNullException(nameof(uniqueId));
        Description = description ?? throw new ArgumentNullException(nameof(description));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Both parts empty marks the no-variations case, which ToString prints as "[No Variations]".
    /// </summary>
    public static ProjectVariantId NoVariations { get; } = new(string.Empty, string.Empty);

    public string UniqueId { get; }
    public string Description { get; }

    #endregion

    #region Operators

    public static bool operator ==(ProjectVariantId projectVariantId1, ProjectVariantId projectVariantId2)
    {
        return projectVariantId1.Equals(projectVariantId2);
    }

    public static bool operator !=(ProjectVariantId projectVariantId1, ProjectVariantId projectVariantId2)
    {
        return !(projectVariantId1 == projectVariantId2);
    }

    #endregion

    #region Overrides

    public override bool Equals(object obj)
    {
        if (obj is ProjectVariantId projectVariantId)
        {
            return Equals(projectVariantId);
        }

        return false;
    }

    public bool Equals(ProjectVariantId other)
    {
        // Both parts must match ignoring case: ("V1","Main") equals ("v1","MAIN").
        return UniqueId.Equals(other.UniqueId, StringComparison.OrdinalIgnoreCase)
            && Description.Equals(other.Description, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
        // Hashes each part with the same case-insensitive comparer Equals uses, so equal ids hash
        // alike.
        return (unchecked((19 * 31) + StringComparer.OrdinalIgnoreCase.GetHashCode(UniqueId)) * 31
            + StringComparer.OrdinalIgnoreCase.GetHashCode(Description));
    }

    public override string ToString()
    {
        if (UniqueId.Length == 0
            && Description.Length == 0)
        {
            return "[No Variations]";
        }

        // A plus sign joins the parts, e.g. "V1+Main".
        return $"{UniqueId}+{Description}";
    }

    #endregion
}
