namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A source that is no installed vault nor known library, named by its library; it is shown only.
    /// </summary>
    public class UnknownInfo : IComponentSource
    {
        public UnknownInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string GroupName => "Other";

        public ComponentSource SourceType => ComponentSource.Library;

        public override bool Equals(object obj) => obj is UnknownInfo other && other.Name == Name;

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
