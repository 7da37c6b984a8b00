/*
 * Describes one grid column, keyed by band and property names. The Id combines both names and
 * selects per-column edit templates and edit settings from the application's resources.
 * FieldPropertyName gives the binding path into the row's presenter. Sort, fixed position, size,
 * read-only and system flags raise change notifications through Set.
 */
using Melnotro.Controls.Wpf;
using DevExpress.Data;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.ViewModels.GridColumns
{
    public class ColumnViewModel : ColumnDisplayViewModel
    {
        private ColumnSortOrder sortOrder;
        private int sortIndex;
        private FixedStyle @fixed;
        private bool isFixedSize;
        private bool isReadOnly;
        private bool isSystem;
        /// <summary>
        /// Columns start at a size of 100 until Size is set.
        /// </summary>
        private double size = 100;

        public ColumnViewModel(string bandName, string propertyName, string displayName, bool isVisible, int sortIndex, 
            FixedStyle fixedStyle = FixedStyle.None)
        {
            BandName = bandName;
            PropertyName = propertyName;
            // Example: band "Limits" and property "Width" give "Limits|Width"; a null or empty
            // band gives just "Width", so unbanded columns are keyed by property name alone.
            Id = string.IsNullOrEmpty(BandName) ? propertyName : $"{bandName}|{propertyName}";
            DisplayName = displayName;
            IsVisible = isVisible;
            Fixed = fixedStyle;
            // Written to the field directly, bypassing Set, so no notification fires while
            // constructing.
            this.sortIndex = sortIndex;
        }

        /// <summary>
        /// Example: ("Limits", "Width") yields "Presenter.Limits.WidthDisplayValue".
        /// </summary>
        public static string GetFieldPropertyName(string bandName, string propertyName)
        {
            return "Presenter." + bandName + "." + propertyName + "DisplayValue";
        }

        public string Id { get; }

        public string BandName { get; }

        public string PropertyName { get; }
        
        /// <summary>
        /// Banded columns bind through the presenter's display value; unbanded ones bind straight
        /// to PropertyName.
        /// </summary>
        public string FieldPropertyName => string.IsNullOrEmpty(BandName)
            ? PropertyName
            : GetFieldPropertyName(BandName, PropertyName);


        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { Set(ref sortOrder, value); }
        }

        public FixedStyle Fixed
        {
            get { return @fixed; }
            set { Set(ref @fixed, value); }
        }

        public bool IsFixedSize
        {
            get { return isFixedSize; }
            set { Set(ref isFixedSize, value); }
        }

        public int SortIndex
        {
            get { return sortIndex; }
            set { Set(ref sortIndex, value); }
        }

        public double Size
        {
            get { return size; }
            set { Set(ref size, value); }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { Set(ref isReadOnly, value); }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Always null, so no display template is supplied by this view model.
        /// </summary>
        public System.Windows.Controls.ControlTemplate DisplayTemplate => null;

        /// <summary>
        /// Looks up the resource keyed by Id plus a suffix, e.g. "Limits|WidthColumnEditTemplate";
        /// a missing key yields null.
        /// </summary>
        public System.Windows.Controls.ControlTemplate EditTemplate
            => GetResourceByKey<System.Windows.Controls.ControlTemplate>(Id + "ColumnEditTemplate");

        public DevExpress.Xpf.Editors.Settings.BaseEditSettings EditSettings
            => GetResourceByKey<DevExpress.Xpf.Editors.Settings.BaseEditSettings>(Id + "ColumnEditSettings");

        /// <summary>
        /// TryFindResource returns null instead of throwing when the key is absent;
        /// Application.Current is dereferenced, so a running WPF Application is required.
        /// </summary>
        private T GetResourceByKey<T>(string key)
        {
            return (T) System.Windows.Application.Current.TryFindResource(key);
        }

        public bool IsSystem
        {
            get { return isSystem; }
            set { Set(ref isSystem, value); }
        }
    }
}
