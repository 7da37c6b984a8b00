// Stand-in for the host's Melnotro.Data.Dimensional.Wpf.EnumItemsSourceExtension.EnumerationMember: one enum value with its display text.
namespace Melnotro.Data.Dimensional.Wpf.EnumItemsSourceExtension
{
    public class EnumerationMember
    {
        public EnumerationMember(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; }

        public string Description { get; }
    }
}
