/*
 * Gives a grid band a bindable integer BandSortIndex, which TableViewEx copies into each visible
 * sortable band's VisibleIndex.
 */
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    using System.Windows;

    public class SortableGridControlBand : GridControlBand
    {
        public static readonly DependencyProperty BandSortIndexProperty =
            DependencyProperty.Register("BandSortIndex", typeof(int), typeof(SortableGridControlBand), new PropertyMetadata(BandSortIndexDefault));

        /// <summary>
        /// Defaults to -1; the property is registered above this constant, which works because a
        /// const value is built into the registration rather than read at run time.
        /// </summary>
        private const int BandSortIndexDefault = -1;

        public int BandSortIndex
        {
            get
            {
                return (int)this.GetValue(BandSortIndexProperty);
            }
            set
            {
                this.SetValue(BandSortIndexProperty, value);
            }
        }
    }
}
