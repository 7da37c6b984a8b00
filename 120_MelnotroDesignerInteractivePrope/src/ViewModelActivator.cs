/*
 * Remembers a view model type and the container, and creates a new instance of that type through
 * the container each time CreateInstanceAs is called.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ViewModelActivator
    {
        private readonly Type type;
        private readonly IDependencyContainer container;

        /// <summary>
        /// Captures the runtime type of the given instance; the instance itself is not kept.
        /// </summary>
        public ViewModelActivator(IViewModel viewModel, IDependencyContainer container)
            : this(viewModel.GetType(), container)
        {
        }

        public ViewModelActivator(Type type, IDependencyContainer container)
        {
            this.type = type;
            this.container = container;
        }

        public Type ViewModelType => type;

        public T CreateInstanceAs<T>() where T : class, IViewModel
        {
            return container.ResolveAs<T>(type);
        }
    }
}
