/*
 * Hosts one DrawingVisual as this element's only visual child, so callers can draw straight into
 * it. GetContext opens that visual for drawing, and VisualChildrenCount with GetVisualChild let
 * WPF find and render it.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.HighlightExpressionBoxes
{
    public class DrawingControl : FrameworkElement
    {
        private readonly VisualCollection visuals;
        private readonly DrawingVisual visual;

        public DrawingControl()
        {
            visual = new DrawingVisual();
            // Building the collection with this element as its owner makes the element the
            // visual's parent.
            visuals = new VisualCollection(this)
            {
                visual
            };
        }

        public DrawingContext GetContext()
        {
            // Content drawn through the returned context replaces what the visual showed before,
            // but only once the caller closes or disposes the context.
            return visual.RenderOpen();
        }

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= visuals.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return visuals[index];
        }
    }
}
