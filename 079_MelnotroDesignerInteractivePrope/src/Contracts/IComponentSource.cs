namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// One entry of the "Source" choice: a library, an installed vault or a placeholder.
    /// </summary>
    public interface IComponentSource
    {
        string Name { get; }

        /// <summary>The header the entry is listed under.</summary>
        string GroupName { get; }

        /// <summary>Where components re-linked to this entry come from.</summary>
        ComponentSource SourceType { get; }
    }
}
