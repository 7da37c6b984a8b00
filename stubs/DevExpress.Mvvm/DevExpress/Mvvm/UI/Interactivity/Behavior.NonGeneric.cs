// Stand-in for DevExpress.Mvvm.UI.Interactivity.Behavior: any behaviour, as Interaction.Behaviors holds it.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        public abstract void Attach(DependencyObject dependencyObject);

        public virtual void Detach()
        {
        }
    }
}
