/*
 * Describes one band of a grid layout, holding either child columns or nested child bands
 * depending on which constructor built it. Sort order, sort index and fixed position raise change
 * notifications through Set. Changing the band's visibility pushes the same value down to each
 * direct child column or band.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using DevExpress.Data;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.ViewModels.GridColumns
{
    public class ColumnBandViewModel : ColumnDisplayViewModel
    {
        private ColumnSortOrder sortOrder;
        private int sortIndex;
        private FixedStyle @fixed;

        /// <summary>
        /// Builds a band of leaf columns; ChildrenBands stays null, which is why SetVisible uses
        /// null-conditional calls.
        /// </summary>
        public ColumnBandViewModel(string id, string displayName, bool isVisible, int sortIndex, 
            IEnumerable<ColumnViewModel> childrenColumns, FixedStyle fixedStyle = FixedStyle.None)
        {
            DisplayName = displayName;
            IsVisible = isVisible;
            Id = id;
            ChildrenColumns = new ObservableCollectionEx<ColumnViewModel>(childrenColumns);
            Fixed = fixedStyle;
            // The field is written directly, bypassing Set, so no change notification fires during
            // construction.
            this.sortIndex = sortIndex;
        }

        /// <summary>
        /// Builds a band of nested bands; ChildrenColumns stays null here.
        /// </summary>
        public ColumnBandViewModel(string id, string displayName, bool isVisible, int sortIndex,
            IEnumerable<ColumnBandViewModel> childrenBands, FixedStyle fixedStyle = FixedStyle.None)
        {
            DisplayName = displayName;
            IsVisible = isVisible;
            Id = id;
            ChildrenBands = new ObservableCollectionEx<ColumnBandViewModel>(childrenBands);
            Fixed = fixedStyle;
            this.sortIndex = sortIndex;
        }

        public string Id { get; }

        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { Set(ref sortOrder, value); }
        }

        public int SortIndex
        {
            get { return sortIndex; }
            set { Set(ref sortIndex, value); }
        }

        public FixedStyle Fixed
        {
            get { return @fixed; }
            set { Set(ref @fixed, value); }
        }

        public RuleClassType RuleClassType { get; set; }

        public ObservableCollection<ColumnViewModel> ChildrenColumns { get; set; }
        public ObservableCollection<ColumnBandViewModel> ChildrenBands { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Base visibility is updated first, then each child receives the same value; for a band
        /// built from columns, the ChildrenBands step is simply skipped because that collection is
        /// null.
        /// </summary>
        protected override void SetVisible(bool value)
        {
            base.SetVisible(value);

            ChildrenColumns?.ForEach(c => { c.IsVisible = value; });
            ChildrenBands?.ForEach(b => { b.IsVisible = value; });
        }
    }
}
