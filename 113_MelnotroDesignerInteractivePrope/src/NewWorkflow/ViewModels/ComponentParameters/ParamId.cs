/*
 * Identifies a parameter by name plus source, with value equality on both strings. The hash
 * multiplies the name hash by 397 and XORs in the source hash, treating null as 0 and wrapping on
 * overflow.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentParameters
{
    struct ParamId
    {
        public string Name;

        public string Source;

        public ParamId(string name, string source)
        {
            Name = name;
            Source = source;
        }

        public override bool Equals(object obj)
        {
            return obj is ParamId id && Equals(id);
        }

        public bool Equals(ParamId other)
        {
            return Name == other.Name && Source == other.Source;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Source != null ? Source.GetHashCode() : 0);
            }
        }
    }
}
