/*
 * Tests the view model service, behaviours, content binder and change accumulation, using the
 * registrations from the views configurator and small pad, via and track data objects defined
 * here. The constructor builds the container and then initialises the behaviour service, the view
 * model service and the base view model dependencies, which all resolve from the built container.
 * Show asks the service for a selection's view model much as the host does. The tests then check
 * caching per document, combining of mixed selections, refusal of unregistered types, and how
 * edits reach the data objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_ClientServerInterface;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// The pad carries the Locked flag that LockedBehavior reads; the via has only Width, and
        /// the track has no view model registered.
        /// </summary>
        public class PadDataObject : BaseDataObject
        {
            public double Width { get; set; }
            public bool Locked { get; set; }
        }

        public class ViaDataObject : BaseDataObject
        {
            public double Width { get; set; }
        }

        public class TrackDataObject : BaseDataObject
        {
        }

        public class PadViewModel : StrictlyTypedViewModel
        {
            [ViewGeneratorIgnore]
            public override Type DataObjectType => typeof(PadDataObject);
            /// <summary>
            /// Ties LockedBehavior to pad view models; the via view model declares no behaviour.
            /// </summary>
            public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new[] { typeof(LockedBehavior) };
            private IEnumerable<PadDataObject> Pads => DataObjectsInternal.Cast<PadDataObject>();
            /// <summary>
            /// Reads from the first pad and writes to every pad; First throws on an empty
            /// selection.
            /// </summary>
            public double Width { get => Pads.First().Width; set { foreach (var pad in Pads) pad.Width = value; } }
            public bool Locked { get => Pads.First().Locked; set { foreach (var pad in Pads) pad.Locked = value; } }
        }

        public class ViaViewModel : StrictlyTypedViewModel
        {
            [ViewGeneratorIgnore]
            public override Type DataObjectType => typeof(ViaDataObject);
            private IEnumerable<ViaDataObject> Vias => DataObjectsInternal.Cast<ViaDataObject>();
            public double Width { get => Vias.First().Width; set { foreach (var via in Vias) via.Width = value; } }
        }

        /// <summary>A locked pad's width can't be edited.</summary>
        public class LockedBehavior : BaseBehavior<PadViewModel>
        {
            public LockedBehavior(BaseViewModel viewModel) : base(viewModel)
            {
            }

            /// <summary>
            /// Only Width is ever disabled, and only while Locked reads true; every other property
            /// stays enabled.
            /// </summary>
            public override bool GetPropertyEnabled(string propertyName) =>
                propertyName != nameof(PadViewModel.Width) || !GetPropertyValue<bool>(nameof(PadViewModel.Locked));

            public override void UpdateDependentProperties(string propertyName)
            {
                // Recomputes Width's enabled state when Locked changes; without it the editor
                // would keep the old state.
                if (propertyName == nameof(PadViewModel.Locked))
                    UpdatePropertyEnabled(nameof(PadViewModel.Width));
            }
        }

        /// <summary>
        /// Adapts the Autofac container to IDependencyContainer, passing each argument as a
        /// TypedParameter, so arguments are matched by their static type.
        /// </summary>
        private class Container : IDependencyContainer
        {
            /// <summary>
            /// Set after the build, because this instance is itself registered before the container
            /// exists.
            /// </summary>
            public IContainer Inner;
            public T Resolve<T>() => Inner.Resolve<T>();
            public T Resolve<T, TP>(TP p) => Inner.Resolve<T>(TypedParameter.From(p));
            public T Resolve<T, TP1, TP2>(TP1 p1, TP2 p2) => Inner.Resolve<T>(TypedParameter.From(p1), TypedParameter.From(p2));
            public T Resolve<T, TP1, TP2, TP3>(TP1 p1, TP2 p2, TP3 p3) => Inner.Resolve<T>(TypedParameter.From(p1), TypedParameter.From(p2), TypedParameter.From(p3));
            /// <summary>
            /// Resolving T[] makes Autofac return every registration of T.
            /// </summary>
            public T[] ResolveAll<T>() => Inner.Resolve<T[]>();
            /// <summary>
            /// as T gives null when the resolved object isn't a T.
            /// </summary>
            public T ResolveAs<T>(Type type) where T : class => Inner.Resolve(type) as T;
            public T ResolveAs<T, TP>(Type type, TP p) where T : class => Inner.Resolve(type, TypedParameter.From(p)) as T;
            public T ResolveAs<T, TP1, TP2>(Type type, TP1 p1, TP2 p2) where T : class => Inner.Resolve(type, TypedParameter.From(p1), TypedParameter.From(p2)) as T;
        }

        private readonly Container container = new Container();

        public ViewModelTests()
        {
            // The services and view models are joined as the server module joins them.
            var builder = new ContainerBuilder();
            builder.RegisterInstance(container).As<IDependencyContainer>();
            ViewsDependencyContainerConfigurator.Configure(builder);
            builder.RegisterInstance(HostObject.Create<IContentManagementService>());
            builder.RegisterInstance(HostObject.Create<IAnalyticsService>());
            // The converter factory registers a WPF validation rule, which Mono can't load.
            builder.RegisterInstance(HostObject.Create<IConverterFactory>());
            // Registering each view model as IViewModel is what lets the service match it to a
            // data object type; TrackDataObject has no such view model.
            builder.RegisterType<PadViewModel>().AsSelf().As<IViewModel>();
            builder.RegisterType<ViaViewModel>().AsSelf().As<IViewModel>();
            builder.RegisterType<LockedBehavior>();
            container.Inner = builder.Build();
            container.Resolve<IBehaviorService>().Initialize();
            // The hosting service names WPF key events, which Mono can't load; closing a document
            // that groups with no others doesn't reach it.
            container.Inner.Resolve<IViewModelService>(TypedParameter.From<IHostingInteractionService>(null)).Initialize();
            BaseViewModelDependenciesProvider.Initialize(container);
        }

        private static IServerDocument Document(int id)
        {
            var document = HostObject.Create<IServerDocument>();
            // Reference equality and a hash of id let the service key its cache by document, so
            // documents 1 and 2 are distinct.
            HostObject.Answer(document, "Equals", a => ReferenceEquals(a[0], document));
            HostObject.Answer(document, "GetHashCode", a => id);
            return document;
        }

        private IViewModel Show(IServerDocument document, params IDataObject[] selection)
        {
            var viewModel = container.Resolve<IViewModelService>().GetViewModelForDataObjects(selection, document, false, new List<IDisposable>());
            // A combined model's property list asks WPF's command manager to requery, which Mono lacks.
            if (!(viewModel is BaseCombinedSelectionViewModel))
                viewModel.DataObjects = selection;
            return viewModel;
        }

        [Fact]
        public void ViewModelsAreCachedPerDocumentAndCombinedForMixedSelections()
        {
            var service = container.Resolve<IViewModelService>();
            IServerDocument document = Document(1), other = Document(2);
            var pad = Show(document, new PadDataObject());

            Assert.IsType<PadViewModel>(pad);
            // Same document and type returns the cached view model.
            Assert.Same(pad, Show(document, new PadDataObject()));
            Assert.NotSame(pad, Show(other, new PadDataObject()));
            Assert.Same(document, service.GetServerDocumentByViewModel(pad));
            var combined = Show(document, new PadDataObject(), new ViaDataObject());
            Assert.IsType<BaseCombinedSelectionViewModel>(combined);
            // The order of the mixed types doesn't matter: the same combined model comes back,
            // with inner models in pad, via order.
            Assert.Same(combined, Show(document, new ViaDataObject(), new PadDataObject()));
            Assert.Equal(new[] { typeof(PadViewModel), typeof(ViaViewModel) }, ((BaseCombinedSelectionViewModel)combined).InnerViewModels.Select(v => v.GetType()));

            // Closing clears the data objects of that document's view models and drops them from
            // the cache, so the next Show builds a new one.
            service.OnClosingDocument(document);
            Assert.Null(pad.DataObjects);
            Assert.NotSame(pad, Show(document, new PadDataObject()));
        }

        [Fact]
        public void AnUnregisteredDataObjectTypeIsRefused()
        {
            // Assert.Throws needs exactly Exception, so a subclass thrown for the unregistered
            // type would fail this test.
            Assert.Throws<Exception>(() => Show(Document(1), new TrackDataObject()));
        }

        [Fact]
        public void BehaviourDisablesWidthOfLockedPad()
        {
            var viewModel = (PadViewModel)Show(Document(1), new PadDataObject());
            Assert.True(viewModel.GetPropertyByName("Width").Enabled);

            // Setting Locked through its property object runs UpdateDependentProperties, which
            // recomputes whether Width is enabled.
            viewModel.GetPropertyByName("Locked").Value = true;

            Assert.False(viewModel.GetPropertyByName("Width").Enabled);
        }

        [Fact]
        public void ContentBinderCarriesAPropertyToItsEditorUntilRebound()
        {
            // The view generator's Presenters show a property through a ContentBinder; the
            // generated controls themselves are WPF, which Mono can't load.
            var pad = (PadViewModel)Show(Document(1), new PadDataObject());
            var width = new ContentBinder(pad, pad.GetPropertyByName("Width"));
            var changes = new List<string>();
            width.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            // A separate binder sets Locked, and the width binder still picks up the change and
            // raises Enabled.
            new ContentBinder(pad, pad.GetPropertyByName("Locked")).Value = true;

            Assert.False(width.Enabled);
            Assert.Contains(nameof(ContentBinder.Enabled), changes);

            var other = (PadViewModel)Show(Document(2), new PadDataObject());
            // After ReBind the binder follows the other pad's model, so toggling the first pad's
            // Locked raises nothing on it, and Enabled reflects the unlocked other pad.
            width.ReBind(other, other.GetPropertyByName("Width"));
            changes.Clear();
            pad.GetPropertyByName("Locked").Value = false;

            Assert.Empty(changes);
            Assert.True(width.Enabled);
        }

        [Fact]
        public void AccumulatedChangesAreWrittenToEveryObjectOnApply()
        {
            var service = container.Resolve<IChangeAccumulationService>();
            PadDataObject first = new PadDataObject(), second = new PadDataObject();
            var viewModel = Show(Document(1), first, second);

            // SubmitChange only queues the value; both pads keep 0 until the apply.
            service.SubmitChange(viewModel, "Width", 7.0);
            Assert.Equal(0.0, first.Width);
            service.ApplyAccumulatedChanges(viewModel);

            Assert.Equal(new[] { 7.0, 7.0 }, new[] { first.Width, second.Width });
            Assert.False(service.HasAccumulatedChanges(viewModel));

            // Drill is not a property of the pad view model, so the apply throws and the queued
            // change is kept.
            service.SubmitChange(viewModel, "Drill", 1.0);
            Assert.Throws<PropertyNotFoundException>(() => service.ApplyAccumulatedChanges(viewModel));
            Assert.True(service.HasAccumulatedChanges(viewModel));
        }
    }
}
