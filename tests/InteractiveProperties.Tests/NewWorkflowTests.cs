/*
 * Exercises DataStorage, the registry that links data object types to property view model types
 * and their factories. Types are keyed by their type GUIDs, and a link can be limited to certain
 * document kinds. MainViewModel and PropertiesCollectionViewModel ask the storage for the rows a
 * selection has in common, building one view model over all selected objects. The tests cover that
 * intersection, selections with unregistered objects, rows limited to a document kind, and a write
 * that updates its dependent rows. They also cover a reflection-built factory with a
 * single-selection attribute.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class NewWorkflowTests
    {
        // Mono gives every type without this attribute the same GUID.
        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E01")]
        public class PadDataObject : BaseDataObject { public double Width { get; set; } }

        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E02")]
        public class TrackDataObject : BaseDataObject { public double Width { get; set; } }

        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E03")]
        public class TextDataObject : BaseDataObject { }

        /// <summary>
        /// A row that only records how many data objects it was built over. Its id is its type's
        /// GUID.
        /// </summary>
        private class WidthViewModel : IPropertyViewModelBase
        {
            public WidthViewModel(IDataObject[] dataObjects) => Count = dataObjects.Length;
            public int Count { get; }
            public Guid PropertyId => GetType().GUID;
            public string PropAutomationId => "Width";
            public void Update() { }
            public void ReleaseDataObjects() { }
            public void ScheduleReleaseDataObjects() { }
            public void InvokeNotifyDependentProperties() { }
            public event Action<Guid[]> DependentPropertiesChanged { add { } remove { } }
        }

        /// <summary>
        /// Exists only so that the storage sees a second, distinct property type.
        /// </summary>
        private class LockViewModel : WidthViewModel
        {
            public LockViewModel(IDataObject[] dataObjects) : base(dataObjects) { }
        }

        /// <summary>
        /// PCB is the only document kind. A pad gets Width and Lock rows, a track only Width.
        /// </summary>
        private static DataStorage CreateStorage()
        {
            var storage = new DataStorage();
            storage.RegisterDocumentKindData(new DocumentKindData("PCB", null, null));
            storage.RegisterProperty(typeof(WidthViewModel), typeof(object), new PropVmFactory<IDataObject>((objects, shared) => new WidthViewModel(objects)));
            storage.RegisterProperty(typeof(LockViewModel), typeof(object), new PropVmFactory<IDataObject>((objects, shared) => new LockViewModel(objects)));
            storage.RegisterDataObject(typeof(PadDataObject).GUID, typeof(WidthViewModel), typeof(LockViewModel));
            storage.RegisterDataObject(typeof(TrackDataObject).GUID, typeof(WidthViewModel));
            return storage;
        }

        [Fact]
        public void MainViewModelShowsThePropertiesTheSelectionHasInCommon()
        {
            var viewModel = new MainViewModel("PCB", CreateStorage(), new EventAggregator(), false);

            // A single pad shows both rows, in the order they were registered for it.
            viewModel.SetUp(new IDataObject[] { new PadDataObject() }, false, false);
            Assert.Equal(new[] { typeof(WidthViewModel), typeof(LockViewModel) },
                viewModel.PropertiesCollectionViewModel.Properties.Select(p => p.GetType()));

            viewModel.SetUp(new IDataObject[] { new PadDataObject(), new TrackDataObject() }, false, false);
            // Pad and track share only Width, built once over both objects, hence Count 2.
            var width = Assert.IsType<WidthViewModel>(Assert.Single(viewModel.PropertiesCollectionViewModel.Properties));
            Assert.Equal(2, width.Count);
            // The scope joins the selected types' names with commas, in selection order.
            Assert.Equal("PadDataObject,TrackDataObject", viewModel.PropertiesCollectionViewModel.CurrentScope);
            // The tab is found by the row's PropAutomationId, and that row becomes the default
            // focus.
            Assert.True(viewModel.PropertiesCollectionViewModel.TrySetCustomPropertyTab("Width"));
            Assert.Equal(width.PropertyId, viewModel.PropertiesCollectionViewModel.DefaultFocusedPropertyId);
        }

        [Fact]
        public void SelectionWithAnUnregisteredObjectIsNotForTheNewWorkflow()
        {
            var storage = CreateStorage();
            var selection = new IDataObject[] { new PadDataObject(), new TextDataObject() };

            // One unregistered object rules out the whole selection, and an empty selection is
            // ruled out too.
            Assert.False(storage.IsSelectionSetForNewWorkflow(selection));
            Assert.False(storage.IsSelectionSetForNewWorkflow(Array.Empty<IDataObject>()));
            Assert.True(storage.IsDefinedForNewWorkflow(new PadDataObject(), "PCB"));
            // SCH was never registered as a document kind, so the pad is not defined there.
            Assert.False(storage.IsDefinedForNewWorkflow(new PadDataObject(), "SCH"));
            // No rows come back for the mixed selection, and null shared data is accepted.
            Assert.Empty(storage.CreateProperties(selection, null));
        }
            /// <summary>A row of the new workflow's base: writing Width asks the panel to reread the lock row.</summary>
        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E05")]
        private class WidthRow : Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyViewModelBase<PadDataObject>
        {
            /// <summary>
            /// Built from pads: reading Width gives the first pad's value, and writing it sets
            /// every pad.
            /// </summary>
            public WidthRow(PadDataObject[] dataObjects) : base(dataObjects) { }
            /// <summary>
            /// SetValue applies the assignment to each selected pad. The notify that follows is
            /// what makes the dependent rows update.
            /// </summary>
            public double Width { get => DataObjectsChecked[0].Width; set { SetValue(o => o.Width = value); InvokeNotifyDependentProperties(); } }
            public override string PropAutomationId => "Width";
            /// <summary>
            /// The dependent is named by CountingLockViewModel's GUID, the type that the lock
            /// registration's factory actually builds.
            /// </summary>
            public override Guid[] DependentPropertiesIds => new[] { typeof(CountingLockViewModel).GUID };
            public override void Update() { }
            public override void ReleaseDataObjects() => ReleaseDataObjectsBase();
            protected override System.Collections.Generic.IEnumerable<string> GetSearchableStrings() { yield return "Width"; }
        }

        /// <summary>
        /// Re-implementing IPropertyViewModelBase makes interface calls to Update reach the new
        /// method here, which counts them instead of running the base's empty one.
        /// </summary>
        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E04")]
        private class CountingLockViewModel : LockViewModel, IPropertyViewModelBase
        {
            public CountingLockViewModel(IDataObject[] dataObjects) : base(dataObjects) { }
            public int Updates { get; private set; }
            public new void Update() => Updates++;
        }

        [Fact]
        public void APropertyLimitedToADocumentKindIsShownOnlyThereAndItsWriteUpdatesItsDependents()
        {
            var storage = new DataStorage();
            storage.RegisterDocumentKindData(new DocumentKindData("SCH", null, null));
            storage.RegisterDocumentKindData(new DocumentKindData("SCHLIB", null, null));
            storage.RegisterProperty(typeof(WidthRow), typeof(object), new PropVmFactory<PadDataObject>((objects, shared) => new WidthRow(objects)));
            storage.RegisterProperty(typeof(LockViewModel), typeof(object), new PropVmFactory<IDataObject>((objects, shared) => new CountingLockViewModel(objects)));
            // The pad's usages: the Width row for every document kind, the lock row only in SCH.
            storage.RegisterDataObjectNotCompletelyDefined(typeof(PadDataObject).GUID, "Pad", "Pad", new[]
            {
                new PropertyUsage.Builder(typeof(WidthRow), default).Build(),
                new PropertyUsage.Builder(typeof(LockViewModel), default).WithDocumentKinds(new[] { "SCH" }).Build()
            });
            var pads = new[] { new PadDataObject(), new PadDataObject() };

            var library = new PropertiesCollectionViewModel("SCHLIB", storage);
            library.SetUp(pads, false);
            // SCHLIB is registered but is not among the lock row's kinds, so only Width shows.
            Assert.IsType<WidthRow>(Assert.Single(library.Properties));

            var schematic = new PropertiesCollectionViewModel("SCH", storage);
            schematic.SetUp(pads, false);
            var width = (WidthRow)schematic.Properties[0];
            // One write sets both pads and, through the dependent id, updates the lock row exactly
            // once.
            width.Width = 2.5;
            Assert.Equal(new[] { 2.5, 2.5 }, pads.Select(p => p.Width));
            Assert.Equal(1, ((CountingLockViewModel)schematic.Properties[1]).Updates);
        }
    
        /// <summary>A row for one pad at a time, built through its constructor from the selection, a scale and the shared data.</summary>
        [ForSingleSelectionOnly]
        [Guid("8F0D2A61-3C3E-4A1B-9B7E-1A2B3C4D5E06")]
        private class ScaledWidthRow : Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyViewModelBase<PadDataObject>
        {
            /// <summary>
            /// The parameter order is selection, scale, shared data. The reflection factory fills
            /// scale from its extra arguments.
            /// </summary>
            public ScaledWidthRow(System.Collections.Generic.IReadOnlyList<PadDataObject> dataObjects, double scale, IPropertiesSharedData sharedData) : base(dataObjects)
            {
                // Scaled from the first pad's width; in the test below 1.5 × 2.0 = 3.0.
                ScaledWidth = FirstObjectUnchecked.Width * scale;
                SharedData = sharedData;
            }
            public double ScaledWidth { get; }
            public IPropertiesSharedData SharedData { get; }
            public override string PropAutomationId => "ScaledWidth";
            public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
            public override void Update() { }
            public override void ReleaseDataObjects() => ReleaseDataObjectsBase();
            protected override System.Collections.Generic.IEnumerable<string> GetSearchableStrings() { yield return "Width"; }
        }

        /// <summary>
        /// Minimal shared data whose identity is all the test checks.
        /// </summary>
        private class SharedData : IPropertiesSharedData
        {
            public Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode DisplayMode => default;
            public void InvokeUpdateProperties() { }
        }

        [Fact]
        public void AReflectionBuiltRowGetsTheSelectionItsDependenciesAndTheSharedDataAndIsLeftOutOfAMultipleSelection()
        {
            var storage = new DataStorage();
            // The extra argument 2.0 fills the constructor's scale parameter.
            storage.RegisterProperty(typeof(ScaledWidthRow), typeof(object), new PropVmFactoryReflection<ScaledWidthRow>(new object[] { 2.0 }));
            storage.RegisterDataObject(typeof(PadDataObject).GUID, typeof(ScaledWidthRow));
            var shared = new SharedData();

            var row = Assert.IsType<ScaledWidthRow>(Assert.Single(storage.CreateProperties(new IDataObject[] { new PadDataObject { Width = 1.5 } }, shared)));
            Assert.Equal(3.0, row.ScaledWidth);
            // The row receives the very shared data instance passed to CreateProperties.
            Assert.Same(shared, row.SharedData);

            // ForSingleSelectionOnly drops the row when two pads are selected.
            Assert.Empty(storage.CreateProperties(new IDataObject[] { new PadDataObject(), new PadDataObject() }, shared));
        }
}
}
