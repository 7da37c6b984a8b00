/*
 * Holds the grid of found components, the rows selected in it and a column list that starts with a
 * single Name column. A new result set first clears the selection and then replaces the rows.
 * ExcludeComponentFromGrid takes a row out of both the selection and the grid, and
 * RemoveDeletedItemsFromGrid uses it to prune the rows whose item GUIDs were deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.Search.Common.View.ViewModels.Results.Columns.Data;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.Results
{
    /// <summary>
    /// The grid of found components.
    /// </summary>
    public class SearchResultViewModel : NotifyPropertyChangedBase
    {
        public ObservableCollectionEx<ComponentViewModel> FoundComponents { get; } = new ObservableCollectionEx<ComponentViewModel>();
        public ObservableCollection<ComponentViewModel> SelectedComponents { get; } = new ObservableCollection<ComponentViewModel>();
        public List<ColumnData> Columns { get; } = new List<ColumnData> { new ColumnData("Name") };
        public SearchResultSettings Settings { get; private set; } = new SearchResultSettings();

        public void SetComponents(IEnumerable<ComponentViewModel> components)
        {
            // The selection is cleared before the rows are swapped so it never refers to rows that
            // are no longer shown.
            SelectedComponents.Clear();
            FoundComponents.ReplaceAllSuppressChangeEvents(components);
        }

        public void ExcludeComponentFromGrid(ComponentViewModel component)
        {
            SelectedComponents.Remove(component);
            FoundComponents.Remove(component);
        }

        public IDisposable SupressGridChageEvents() => FoundComponents.DeclareSuppressChangeEventsBlock();

        /// <summary>
        /// Only announces Columns again so the bound view rereads them; the list itself is not
        /// touched.
        /// </summary>
        public void ReloadSearchResultSettingsForCurrentContext() => OnPropertyChanged(nameof(Columns));

        /// <summary>
        /// Removes the rows of the deleted items. Returns false when some deleted item has no row
        /// here, so the caller knows the grid cannot tell the whole change.
        /// </summary>
        public bool RemoveDeletedItemsFromGrid(List<string> deletedItemGuids)
        {
            // GUIDs compare without case; the matches are copied to a list first because removing
            // rows changes FoundComponents while it would still be enumerated.
            var rows = FoundComponents.Where(c => deletedItemGuids.Contains(c.Component.ItemGuid, StringComparer.OrdinalIgnoreCase)).ToList();
            foreach (var row in rows)
            {
                ExcludeComponentFromGrid(row);
            }

            // Example: deleted GUIDs A and B with only A on the grid removes A's row and returns
            // false; an empty list removes nothing and returns true.
            return deletedItemGuids.All(guid => rows.Any(r => string.Equals(r.Component.ItemGuid, guid, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
