/*
 * Wraps a found component as a grid row, passing its name, category id and managed flag straight
 * through from the model.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// A found component as a grid row.
    /// </summary>
    public class ComponentViewModel : NotifyPropertyChangedBase
    {
        public ComponentViewModel(IComponent component)
        {
            Component = component;
        }

        public IComponent Component { get; }
        public string Name => Component.Name;
        public string CategoryId => Component.CategoryId;
        public bool IsManaged => Component.IsManaged;
        /// <summary>
        /// Each row gets its own details view model, created with the row and never replaced.
        /// </summary>
        public ComponentDetailsViewModel ComponentDetailsViewModel { get; } = new ComponentDetailsViewModel();

        public override string ToString() => Name;
    }
}
