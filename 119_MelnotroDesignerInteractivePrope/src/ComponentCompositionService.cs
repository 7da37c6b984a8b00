/*
 * Wraps a MEF composition container so that callers can resolve, register and compose parts, with
 * one-time lazy initialization and change tracking when catalogs are added. Every public method
 * except AddCatalog first calls EnsureInitialized. On the first such call, it runs any
 * ICustomCompositionPart exports against this service and then invokes the onInitialize callback.
 * AddCatalog composes the catalog's parts into the container and then reports the providers,
 * resource providers and view models that have not been reported before. Three hash sets hold what
 * has already been reported, and a fourth holds the custom parts that have already run.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    public sealed class ComponentCompositionService : IComponentCompositionService
    {
        public ComponentCompositionService(CompositionContainer compositionContainer, Action onInitialize, Action<IEnumerable<IPropertyProvider>, IEnumerable<IPropertyResourceProvider>, IEnumerable<IViewModel>> onCatalogAdded)
        {
            this.compositionContainer = compositionContainer;
            this.onInitialize = onInitialize;
            this.onCatalogAdded = onCatalogAdded;
        }

        [DebuggerNonUserCode]
        public T Resolve<T>()
        {
            EnsureInitialized();

            return compositionContainer.GetExportedValue<T>();
        }

        [DebuggerNonUserCode]
        public T Resolve<T>(string contractName)
        {
            EnsureInitialized();

            return compositionContainer.GetExportedValue<T>(contractName);
        }

        public T TryResolve<T>()
        {
            EnsureInitialized();

            return compositionContainer.GetExportedValueOrDefault<T>();
        }

        public T TryResolve<T>(string contractName)
        {
            EnsureInitialized();

            return compositionContainer.GetExportedValueOrDefault<T>(contractName);
        }

        public IComponentScope<T> Create<T>() where T : class
        {
            EnsureInitialized();

            // The Lazy export is handed to the scope rather than its value, so the part is only
            // created when Value is read, and the scope can release it again on disposal.
            return new ComponentScope<T>(compositionContainer.GetExport<T>(), compositionContainer);
        }

        public void ComposeParts(object component)
        {
            EnsureInitialized();

            // Only this method and the two RegisterComponent overloads take this lock when
            // changing the container; resolving and SatisfyImportsOnce do not lock.
            lock (compositionContainer)
            {
                compositionContainer.ComposeParts(component);
            }
        }

        public void SatisfyImportsOnce(object component)
        {
            EnsureInitialized();

            compositionContainer.SatisfyImportsOnce(component);
        }

        public T[] ResolveAll<T>()
        {
            EnsureInitialized();

            return compositionContainer.GetExportedValues<T>().ToArray();
        }

        [DebuggerNonUserCode]
        public void RegisterComponent<T>(T instance)
        {
            EnsureInitialized();

            lock (compositionContainer)
            {
                compositionContainer.ComposeExportedValue(instance);
            }
        }

        void RegisterComponent(Type type)
        {
            EnsureInitialized();

            var batch = new CompositionBatch();

            // Builds an attributed-model part definition straight from the type, with no origin,
            // and composes one new part instance from it.
            var partDefinition = AttributedModelServices.CreatePartDefinition(type, null);

            batch.AddPart(partDefinition.CreatePart());

            lock (compositionContainer)
            {
                compositionContainer.Compose(batch);
            }
        }

        public void RegisterComponent<T>()
        {
            EnsureInitialized();

            RegisterComponent(typeof(T));
        }

        public void ComposeCustomParts()
        {
            EnsureInitialized();

            // The customCompositions set ensures each custom part runs ComposeInto only once, even
            // when this is called again after more catalogs are added.
            foreach (var part in ResolveAll<ICustomCompositionPart>().Where(x => !customCompositions.Contains(x)))
            {
                part.ComposeInto(this);

                customCompositions.Add(part);
            }
        }

        void EnsureInitialized()
        {
            if (initialized)
            {
                return;
            }

            // The flag is set before ComposeCustomParts runs because that call goes through
            // ResolveAll, which calls EnsureInitialized again; setting it later would recurse
            // without end.
            initialized = true;

            ComposeCustomParts();

            onInitialize?.Invoke();
        }

        public void AddCatalog(ComposablePartCatalog catalog)
        {
            // This calls no EnsureInitialized itself; the first initialization happens inside
            // DoCatalogAdded, after the catalog's parts are already in the container.
            var batch = new CompositionBatch(catalog.Parts.Select(x => x.CreatePart()), Enumerable.Empty<ComposablePart>());

            compositionContainer.Compose(batch);

            DoCatalogAdded();
        }

        void DoCatalogAdded()
        {
            ComposeCustomParts();

            // These Where filters are deferred, so they check the sets only when enumerated. The
            // callback must enumerate them during the call, because once the loops below add the
            // items, the same sequences yield nothing.
            var providersAdded = ResolveAll<IPropertyProvider>().Where(x => !providers.Contains(x));

            var providersResourcesAdded = ResolveAll<IPropertyResourceProvider>().Where(x => !resourceProviders.Contains(x));

            var viewModelsAdded = ResolveAll<IViewModel>().Where(x => !viewModels.Contains(x));

            onCatalogAdded?.Invoke(providersAdded, providersResourcesAdded, viewModelsAdded);

            foreach (var item in providersAdded)
            {
                providers.Add(item);
            }

            foreach (var item in providersResourcesAdded)
            {
                resourceProviders.Add(item);
            }

            foreach (var item in viewModelsAdded)
            {
                viewModels.Add(item);
            }
        }

        CompositionContainer compositionContainer;

        readonly HashSet<ICustomCompositionPart> customCompositions = new HashSet<ICustomCompositionPart>();

        readonly Action onInitialize;

        readonly Action<IEnumerable<IPropertyProvider>, IEnumerable<IPropertyResourceProvider>, IEnumerable<IViewModel>> onCatalogAdded;

        bool initialized;

        HashSet<IPropertyProvider> providers = new HashSet<IPropertyProvider>();

        HashSet<IPropertyResourceProvider> resourceProviders = new HashSet<IPropertyResourceProvider>();

        HashSet<IViewModel> viewModels = new HashSet<IViewModel>();
    }
}
