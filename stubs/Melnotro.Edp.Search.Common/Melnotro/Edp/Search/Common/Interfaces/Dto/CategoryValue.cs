// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.Dto.CategoryValue: a component category.
namespace Melnotro.Edp.Search.Common.Interfaces.Dto
{
    public class CategoryValue
    {
        public static CategoryValue Uncategorized { get; } = new CategoryValue("Uncategorized");

        public CategoryValue(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
