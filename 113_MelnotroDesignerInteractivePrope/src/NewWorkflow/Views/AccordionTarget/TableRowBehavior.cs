/*
 * Attached to a grid RowDefinition, this behavior collapses the row to zero height when
 * IsRowContentVisible turns false and restores it when the property turns true. Each instance
 * remembers the height in force at collapse time in prevHeight, which starts as TableRowHeight
 * (110 units). MinHeight is dropped to 0 while collapsed, otherwise it would hold the row open,
 * and is set back to 110 on restore.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionTarget
{
    internal class TableRowBehavior : Behavior<RowDefinition>
    {
        public const double TableRowMinHeight = 110;
        public static GridLength TableRowHeight = new GridLength(TableRowMinHeight);

        public static readonly DependencyProperty IsRowContentVisibleProperty =
            DependencyProperty.Register(nameof(IsRowContentVisible),
                typeof(bool), typeof(TableRowBehavior),
                new PropertyMetadata(true, IsRowContentVisibleChangedCallback));

        static void IsRowContentVisibleChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((TableRowBehavior) d).OnIsRowContentVisibleChanged();
        }


        public bool IsRowContentVisible
        {
            get { return (bool) GetValue(IsRowContentVisibleProperty); }
            set { SetValue(IsRowContentVisibleProperty, value); }
        }

        private GridLength prevHeight = TableRowHeight;

        private void OnIsRowContentVisibleChanged()
        {
            // Changes raised while no RowDefinition is attached are ignored, and prevHeight is
            // left as it was.
            if (AssociatedObject == null)
                return;

            if (IsRowContentVisible)
            {
                AssociatedObject.MinHeight = TableRowMinHeight;
                AssociatedObject.Height = prevHeight;
            }
            else
            {
                prevHeight = AssociatedObject.Height;
                AssociatedObject.MinHeight = 0;
                AssociatedObject.Height = new GridLength(0);
            }
        }
    }
}
