/*
 * A grid column with an extra integer dependency property, VisibleIndexEx, which can be bound or
 * styled like any WPF property and is the key ColumnComparer sorts on.
 */
using System.Windows;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    public class GridColumnEx : GridColumn
    {
        /// <summary>
        /// The value VisibleIndexEx holds until it is set.
        /// </summary>
        public const int MyVisibleIndexDefault = -1;

        public static readonly DependencyProperty VisibleIndexExProperty =
            DependencyProperty.Register(
                "VisibleIndexEx",
                typeof(int),
                typeof(GridColumnEx),
                new PropertyMetadata(MyVisibleIndexDefault, (d, e) => ((GridColumnEx)d).OnMyVisibleIndexChanged((int)e.NewValue)));

        void OnMyVisibleIndexChanged(int newMyVisibleIndex)
        {
        }

        public int VisibleIndexEx
        {
            get
            {
                return (int)GetValue(VisibleIndexExProperty);
            }
            set
            {
                SetValue(VisibleIndexExProperty, value);
            }
        }
    }
}
