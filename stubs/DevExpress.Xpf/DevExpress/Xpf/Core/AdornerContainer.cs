// Stand-in for DevExpress.Xpf.Core.AdornerContainer: an adorner that shows one child over its element.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public class AdornerContainer : Adorner
    {
        private readonly UIElement child;

        public AdornerContainer(UIElement adornedElement, UIElement child) : base(adornedElement)
        {
            this.child = child;
            AddVisualChild(child);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => child;
    }
}
