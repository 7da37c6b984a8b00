/*
 * Attaches behavior objects to view models. Initialize resolves every view model the container
 * knows and records, for each concrete type, the behavior types that instance declares.
 * AttachBehaviors later looks up a view model's runtime type in that registry and has the
 * container build one behavior for each listed type, bound to that view model. Combined-selection
 * view models instead get the merged set from their inner view models.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal class BehaviorService : IBehaviorService
    {
        private readonly IDependencyContainer dependencyContainer;
        /// <summary>
        /// Keyed by exact runtime type, so a subclass gets no behaviors from its base type's entry,
        /// and a type never registered gets none without error.
        /// </summary>
        private readonly Dictionary<Type, IEnumerable<Type>> behaviorRegistry = new Dictionary<Type, IEnumerable<Type>>();

        public BehaviorService(IDependencyContainer dependencyContainer)
        {
            this.dependencyContainer = dependencyContainer;
        }

        public void Initialize()
        {
            var viewModels = dependencyContainer.ResolveAll<IViewModel>();
            RegisterBehaviors(viewModels);
        }

        public void RegisterBehaviors(IEnumerable<IViewModel> viewModels)
        {
            foreach (var viewModel in viewModels)
            {
                RegisterBehaviors(viewModel);
            }
        }

        public void AttachBehaviors(IViewModel viewModel)
        {
            if (viewModel is BaseCombinedSelectionViewModel)
            {
                AttachBehaviorsToCombinedView(viewModel as BaseCombinedSelectionViewModel);
                return;
            }

            if (!behaviorRegistry.ContainsKey(viewModel.GetType()))
            {
                return;
            }

            foreach (var t in behaviorRegistry[viewModel.GetType()])
            {
                viewModel.AddBehavior(CreateBehavior(t, viewModel as BaseViewModel));
            }
        }

        private BaseBehavior CreateBehavior(Type behaviorType, BaseViewModel viewModel)
        {
            return dependencyContainer.ResolveAs<BaseBehavior, BaseViewModel>(behaviorType, viewModel);
        }

        public void AttachBehaviorsToCombinedView(BaseCombinedSelectionViewModel viewModel)
        {
            // Inner view models of different types can list the same behavior, and the set
            // attaches it once: {X, Y} and {Y, Z} give X, Y and Z.
            HashSet<Type> behaviorTypes = new HashSet<Type>();
            foreach (var innerViewModel in viewModel.InnerViewModels)
            {
                if (behaviorRegistry.TryGetValue(innerViewModel.GetType(), out var types))
                {
                    behaviorTypes.UnionWith(types);
                }
            }

            foreach (var behaviorType in behaviorTypes)
            {
                viewModel.AddBehavior(CreateBehavior(behaviorType, viewModel));
            }
        }
        
        private void RegisterBehaviors(IViewModel viewModel)
        {
            var viewModelType = viewModel.GetType();
            // The first instance seen for a type fixes its behavior list; later instances of that
            // type are ignored.
            if (!behaviorRegistry.ContainsKey(viewModelType))
            {
                behaviorRegistry.Add(viewModelType, viewModel.GetAssociatedBehaviorTypes());
            }
        }
    }
}
