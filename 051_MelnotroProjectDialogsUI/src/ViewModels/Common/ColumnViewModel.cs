/*
 * Describes one grid column for a column-settings menu, holding its field name, menu header,
 * visibility, width and sort order, and reporting changes through the base class's Set helpers.
 * Changing SortOrder runs an optional async callback given at construction, so the owner can react
 * to a sort click. The explicit IColumnViewModel members forward straight to the inherited
 * properties, which is how UISettingsManager saves and restores this same state.
 */
using Melnotro.Controls.Wpf.ColumnSettings;
using Melnotro.ProjectDialogs.Interfaces;
using DevExpress.Data;
using System;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class ColumnViewModel : ColumnVisibilityViewModel, IColumnViewModel
    {
        private Func<Task> onSortAsync;
        private ColumnSortOrder sortOrder;
        /// <summary>
        /// NaN until a width is set; UISettingsManager saves and restores it as text.
        /// </summary>
        private double width = double.NaN;

        public ColumnViewModel(string fieldName, string captionForMenu = null, Func<Task> onSortClickAsync = null)
        {
            FieldName = fieldName;
            // A null caption falls back to the field name.
            Header = captionForMenu ?? fieldName;
            this.onSortAsync = onSortClickAsync;
            Visible = true;
        }

        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            // Assignments go through SetAndRunTask with SortOrderChangedAsync, which is where the
            // optional sort callback runs.
            set { SetAndRunTask(ref sortOrder, value, SortOrderChangedAsync); }
        }

        public double Width
        {
            get { return width; }
            set { Set(ref width, value); }
        }

        public override string ToString()
        {
            return FieldName??"";
        }

        private async Task SortOrderChangedAsync()
        {
            if (onSortAsync != null)
                await onSortAsync();
        }

        ///
        /// Implement IColumnViewModel
        ///

        string IColumnViewModel.FieldName
        {
            get { return FieldName; }
            set { FieldName = value; }
        }

        string IColumnViewModel.Header
        {
            get { return Header; }
            set { Header = value; }
        }

        int IColumnViewModel.VisibleIndex
        {
            get { return VisibleIndex; }
            set { VisibleIndex = value; }
        }

        bool IColumnViewModel.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        int IColumnViewModel.GroupIndex
        {
            get { return GroupIndex; }
            set { GroupIndex = value; }
        }
    }
  
}
