/*
 * Holds the search panel's category tree as two flat lists, one of roots and one of all
 * categories, plus a single selected category. Every selection path goes through SetSelected,
 * which calls the owner back only when the selection changes to a non-null category. The fallback
 * methods choose the first root when the wanted category is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The categories tree; selecting a category tells the panel through the given action.
    /// </summary>
    public class CategoriesPanelViewModel : NotifyPropertyChangedBase
    {
        private readonly Action<CategoryViewModel> selectionChanged;
        private CategoryViewModel selectedCategory;

        public CategoriesPanelViewModel(Action<CategoryViewModel> selectionChanged)
        {
            this.selectionChanged = selectionChanged;
        }

        public CategoriesCollection CategoriesCollection { get; } = new CategoriesCollection();
        public CategoryViewModel SelectedCategory => selectedCategory;

        public void SetSelected(CategoryViewModel category)
        {
            // The result of Set decides whether the callback runs, and a null category never
            // reaches the callback.
            if (Set(ref selectedCategory, category, nameof(SelectedCategory)) && category != null)
            {
                selectionChanged(category);
            }
        }

        /// <summary>
        /// With no root categories FirstOrDefault yields null, which clears the selection without
        /// calling the callback.
        /// </summary>
        public void SelectFirstRootCategory() => SetSelected(CategoriesCollection.RootScopeCategories.FirstOrDefault());

        public void SelectFirstIfNeeded()
        {
            // Keeps the current selection only while it is still in the tree, for example after
            // the categories have been rebuilt.
            if (selectedCategory == null || !CategoriesCollection.AllCategories.Contains(selectedCategory))
            {
                SelectFirstRootCategory();
            }
        }

        public void SelectCategoryByHridOrFirst(string id)
        {
            // Ids are compared with ordinal string equality, and if ids repeat the first match
            // wins.
            var category = CategoriesCollection.AllCategories.FirstOrDefault(c => c.Id == id);
            if (category == null)
            {
                SelectFirstRootCategory();
            }
            else
            {
                SetSelected(category);
            }
        }

        public void RemoveRootCategory(CategoryViewModel category)
        {
            CategoriesCollection.RootScopeCategories.Remove(category);
            CategoriesCollection.AllCategories.Remove(category);
            // The field is cleared directly, so no change notification or callback follows; a
            // later SelectFirstIfNeeded call picks a new category.
            if (selectedCategory == category)
            {
                selectedCategory = null;
            }
        }
    }

    /// <summary>
    /// The root categories of the sources and every category under them.
    /// </summary>
    public class CategoriesCollection
    {
        public List<CategoryViewModel> RootScopeCategories { get; } = new List<CategoryViewModel>();
        public List<CategoryViewModel> AllCategories { get; } = new List<CategoryViewModel>();
    }
}
