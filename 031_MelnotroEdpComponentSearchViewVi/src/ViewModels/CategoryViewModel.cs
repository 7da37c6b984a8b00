using Melnotro.Edp.Search.Common.Interfaces.Dto;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// A category in the categories tree. The root category of each source is its All category.
    /// </summary>
    public class CategoryViewModel : BaseDisplayViewModel
    {
        public CategoryViewModel(string id, string displayValue, bool isManaged, bool isAllCategory)
            : base(id, displayValue)
        {
            Id = id;
            Value = new CategoryValue(displayValue);
            IsManaged = isManaged;
            IsAllCategory = isAllCategory;
        }

        public string Id { get; }
        public object Value { get; }
        public bool IsManaged { get; }
        public bool IsAllCategory { get; }
        public int ResultsCountWithSubcategoriesRecursive { get; set; }
    }
}
