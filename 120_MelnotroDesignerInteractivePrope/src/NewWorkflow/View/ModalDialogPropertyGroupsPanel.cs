/*
 * Stacks its children in one column, or in two columns when the available width is over 500 and
 * there is more than one child. Measure measures each child at the column width with unbounded
 * height, then picks how many leading children go in the left column so the two column heights
 * come out close. That split is cached once the dispatcher reaches Loaded priority and is reused
 * until the child count changes. Arrange stacks the first part on the left and the rest on the
 * right, using the isTwoColumns flag and split from the last measure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// The only purpose of this class is splitting property groups into left and right columns, when there is enough space.
    /// </summary>
    internal class ModalDialogPropertyGroupsPanel : Panel
    {
        /// <summary>
        /// The width must be strictly greater than this; exactly 500 gives one column.
        /// </summary>
        private const double TwoColumnsThresholdWidth = 500;
        /// <summary>
        /// Each column gets half the width minus half this gap, so a width of 800 gives two columns
        /// of 396 with an 8-wide gap.
        /// </summary>
        private const double SpaceBetweenColumns = 8.0;

        /// <summary>
        /// Set in MeasureOverride and read in ArrangeOverride.
        /// </summary>
        private bool isTwoColumns;

        /// <summary>
        /// -1 means the split still has to be computed; otherwise it is the number of leading
        /// children in the left column.
        /// </summary>
        private int firstColumnItemsNumber;

        /// <summary>
        /// Child count at which the split was frozen. Starting at -1 makes the first measure always
        /// compute a split.
        /// </summary>
        private int columnsDistributionCalculatedChildrenCount = -1;
        
        protected override Size MeasureOverride(Size availableSize)
        {
            isTwoColumns = availableSize.Width > TwoColumnsThresholdWidth && Children.Count > 1;
            // A change in child count discards the split. When only child heights change, the
            // cached split is kept and just the column heights are recomputed below.
            if (Children.Count != columnsDistributionCalculatedChildrenCount)
                firstColumnItemsNumber = -1;

            double itemWidth = isTwoColumns ? availableSize.Width / 2 - SpaceBetweenColumns / 2 : availableSize.Width;
            double contentHeightSum = 0.0;
            foreach (UIElement child in Children)
            {
                child.Measure(new Size(itemWidth, double.PositiveInfinity));
                contentHeightSum += child.DesiredSize.Height;
            }

            // With one column, the desired height is the sum of all child heights.
            if (!isTwoColumns || Children.Count == 0)
                return new Size(availableSize.Width, contentHeightSum);

            double firstColumnHeight, secondColumnHeight;
            if (firstColumnItemsNumber < 0)
                CalculateColumnsDistribution(contentHeightSum, out firstColumnHeight, out secondColumnHeight);
            else
            {
                firstColumnHeight = Children.Cast<UIElement>().Take(firstColumnItemsNumber).Select(child => child.DesiredSize.Height).Sum();
                secondColumnHeight = contentHeightSum - firstColumnHeight;
            }

            return new Size(availableSize.Width, Math.Max(firstColumnHeight, secondColumnHeight));
        }

        /// <summary>
        /// Walks the cumulative height of the leading children until it reaches at least half the
        /// total. It then keeps either that split or the previous one, whichever leaves the smaller
        /// height difference, and ties go to including the child. Example with heights 100, 150, 50
        /// (total 300): at i=0 the sums are 100 and 200, a difference of 100. At i=1 they are 250
        /// and 50, a difference of 200, and 50 is at most 250. Since 100 is smaller than 200, one
        /// child goes left, giving columns of 100 and 200. With heights 100, 50, 80, 70, the split
        /// at i=1 is 150 and 150.
        /// </summary>
        private void CalculateColumnsDistribution(double contentHeightSum, out double firstColumnHeight, out double secondColumnHeight)
        {
            firstColumnHeight = 0.0;
            secondColumnHeight = 0.0;

            double lowerHeaderSum = 0.0,
                upperHeaderSum = contentHeightSum;
            // Starting at the total height means the check at i=0 never prefers an empty left
            // column, so the left column always has at least one child.
            double minDifferenceBetweenHeight = contentHeightSum;
            for (int i = 0; i < Children.Count; i++)
            {
                // in this case we will find an most close value below the contentHeightSum / 2
                UIElement child = Children[i];
                double childHeight = lowerHeaderSum + child.DesiredSize.Height;
                double nextVariantForUpperSum = contentHeightSum - childHeight;
                double childDiff = Math.Abs(nextVariantForUpperSum - childHeight);
                if (nextVariantForUpperSum <= childHeight)
                {
                    if (minDifferenceBetweenHeight < childDiff)
                    {
                        firstColumnItemsNumber = i;
                        firstColumnHeight = lowerHeaderSum;
                        secondColumnHeight = upperHeaderSum;
                    }
                    else
                    {
                        firstColumnItemsNumber = i + 1;
                        firstColumnHeight = childHeight;
                        secondColumnHeight = nextVariantForUpperSum;
                    }

                    FreezeColumnsDistribution(Children.Count);
                    break;
                }

                lowerHeaderSum = childHeight;
                upperHeaderSum = nextVariantForUpperSum;
                minDifferenceBetweenHeight = childDiff;
            }

            if (firstColumnItemsNumber == -1)
                throw new InvalidOperationException("firstColumnItemsNumber must be determined");
        }

        /// <summary>
        /// The count is recorded only at Loaded priority, after the current layout pass. Measures
        /// before then still see a mismatched count and recompute the split.
        /// </summary>
        private void FreezeColumnsDistribution(int childrenCount)
        {
            // need to ensure that freezing will not occur after measure step.
            Dispatcher.InvokeAsync(() => columnsDistributionCalculatedChildrenCount = childrenCount, 
                System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Relies on the flag and split from the preceding measure, so arrange must follow a
        /// measure at the current child count.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children.Count == 0)
                return finalSize;

            if (isTwoColumns)
            {
                double firstColumnItemWidth = finalSize.Width / 2 - SpaceBetweenColumns / 2;
                ArrangeChildrenColumn(0, firstColumnItemsNumber, 0.0, firstColumnItemWidth);

                double secondColumnX = finalSize.Width / 2 + SpaceBetweenColumns / 2;
                ArrangeChildrenColumn(firstColumnItemsNumber, Children.Count - firstColumnItemsNumber, secondColumnX, firstColumnItemWidth);
            }
            else
                ArrangeChildrenColumn(0, Children.Count, 0.0, finalSize.Width);

            return finalSize;
        }

        /// <summary>
        /// Places children start to start+count-1 from the top at x, each at full column width and
        /// its own desired height, directly under the previous one.
        /// </summary>
        private void ArrangeChildrenColumn(int start, int count, double x, double itemWidth)
        {
            double columnNextY = 0.0;
            int columnEnd = start + count;
            for (int i = start; i < columnEnd; i++)
            {
                UIElement child = Children[i];
                Point childPos = new Point(x, columnNextY);
                Rect childRect = new Rect(childPos, new Size(itemWidth, child.DesiredSize.Height));
                child.Arrange(childRect);
                columnNextY += child.DesiredSize.Height;
            }
        }
    }
}
