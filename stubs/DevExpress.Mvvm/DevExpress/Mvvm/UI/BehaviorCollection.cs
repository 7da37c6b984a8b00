// Stand-in for DevExpress.Mvvm.UI.BehaviorCollection: the behaviours of one element, attached as they are added.
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>Attaches each behaviour added to it to its element.</summary>
    public class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject element;

        public BehaviorCollection(DependencyObject element)
        {
            this.element = element;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(element);
        }
    }
}
