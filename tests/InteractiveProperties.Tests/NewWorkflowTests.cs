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

        private class WidthViewModel : IPropertyViewModelBase
        {
            public WidthViewModel(IDataObject[] dataObjects) => Count = dataObjects.Length;
            public int Count { get; }
            public Guid PropertyId => GetType().GUID;
            public string PropAutomationId => "Width";
            public void Update() { }
            public void ReleaseDataObjects() { }
        }

        private class LockViewModel : WidthViewModel
        {
            public LockViewModel(IDataObject[] dataObjects) : base(dataObjects) { }
        }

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

            viewModel.SetUp(new IDataObject[] { new PadDataObject() }, false, false);
            Assert.Equal(new[] { typeof(WidthViewModel), typeof(LockViewModel) },
                viewModel.PropertiesCollectionViewModel.Properties.Select(p => p.GetType()));

            viewModel.SetUp(new IDataObject[] { new PadDataObject(), new TrackDataObject() }, false, false);
            var width = Assert.IsType<WidthViewModel>(Assert.Single(viewModel.PropertiesCollectionViewModel.Properties));
            Assert.Equal(2, width.Count);
            Assert.Equal("PadDataObject,TrackDataObject", viewModel.PropertiesCollectionViewModel.CurrentScope);
            Assert.True(viewModel.PropertiesCollectionViewModel.TrySetCustomPropertyTab("Width"));
            Assert.Equal(width.PropertyId, viewModel.PropertiesCollectionViewModel.DefaultFocusedPropertyId);
        }

        [Fact]
        public void SelectionWithAnUnregisteredObjectIsNotForTheNewWorkflow()
        {
            var storage = CreateStorage();
            var selection = new IDataObject[] { new PadDataObject(), new TextDataObject() };

            Assert.False(storage.IsSelectionSetForNewWorkflow(selection));
            Assert.False(storage.IsSelectionSetForNewWorkflow(Array.Empty<IDataObject>()));
            Assert.True(storage.IsDefinedForNewWorkflow(new PadDataObject(), "PCB"));
            Assert.False(storage.IsDefinedForNewWorkflow(new PadDataObject(), "SCH"));
            Assert.Empty(storage.CreateProperties(selection, null));
        }
    }
}
