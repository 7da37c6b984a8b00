/*
 * Checks the SD property provider and the data objects it makes. Each test builds host drawing
 * objects whose methods answer fixed values, then asserts that reads come from the host and that
 * edits go back to it. LoadSdProvider builds the provider by reflection, and most tests create
 * data objects through it. A few tests call SdDataObjectFactory directly to check the type chosen
 * for each primitive kind. Edits are checked on the host object's getters afterwards, so a setter
 * that only cached its value would fail.
 */
using System;
using System.Linq;
using System.Reflection;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using RT_ClientServerInterface;
using Rt_SystemDesign;
using Xunit;
using Melnotro.Designer.InteractiveProperties.Providers.SD;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

namespace IppProviders.Tests
{
    public class SdProviderTests
    {
        /// <summary>
        /// The provider the views' configurator registers, made with the part's factory; the host's
        /// view service (a Windows Forms element host) and the configurator's assembly scan (WPF)
        /// can't be had under Mono.
        /// </summary>
        private static IPropertyProvider LoadSdProvider()
        {
            // The provider type is looked up by full name in the assembly that holds
            // SystemDesignUnitValueConverter. If that name doesn't resolve, GetType returns null
            // and CreateInstance throws.
            var providerType = typeof(SystemDesignUnitValueConverter).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.SD.SdPropertyProvider");
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            // NonPublic is included so that a non-public constructor is found too. That
            // constructor gets the factory and null as its two arguments.
            return (IPropertyProvider)Activator.CreateInstance(providerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { factory, null }, null);
        }

        [Fact]
        public void SdProviderWrapsTheSelectedLineThroughTheFactory()
        {
            var provider = LoadSdProvider();
            // The provider reports the fixed id SD and a single native document kind, SdDoc.
            Assert.Equal("SD", provider.Id);
            Assert.Equal(new[] { "SdDoc" }, provider.GetNativeDocumentKinds());

            var line = HostObject.Create<IDrawingObjectLine>();
            HostObject.Answer(line, "GetStartPointX", 12.5);
            // The document also carries ISystemDesignServerDrawingDocument, and its
            // GetSelectedDrawingObjects answer is what the provider returns as the selection.
            var document = HostObject.Create<IServerDocument>(typeof(ISystemDesignServerDrawingDocument));
            HostObject.Answer(document, "GetSelectedDrawingObjects", new IDrawingPrimitive[] { line });
            var selected = provider.ReadSelectionFromDocumentExplicit(document, false).Single();
            Assert.True(provider.IsPrimitiveRecognized(selected.Obj));

            // The selected primitive becomes a line data object whose StartPointX is the host's
            // 12.5, read through from the host rather than defaulted.
            var dataObject = Assert.IsType<SdLineDataObject>(provider.CreateDataObjectFromExternalObject(selected.Obj));
            Assert.Equal(DataObjectDomain.SystemDesign, dataObject.GetDomain());
            Assert.Equal(12.5, dataObject.StartPointX);
            // An object that is not a primitive yields null rather than an exception.
            Assert.Null(provider.CreateDataObjectFromExternalObject("not a primitive"));
        }

        [Fact]
        public void LineEditsGoBackToTheDrawingObject()
        {
            var line = HostObject.Create<IDrawingObjectLine>();
            var dataObject = (SdLineDataObject)LoadSdProvider().CreateDataObjectFromExternalObject(line);
            var changed = new System.Collections.Generic.List<string>();
            dataObject.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Each setter writes to the host and raises PropertyChanged once with its own name, in
            // the order the edits were made.
            dataObject.EndPointY = 40;
            dataObject.LineColor = 0xFF0000;

            Assert.Equal(40, line.GetEndPointY());
            // The colour comes back from the host as an unsigned value, hence the u suffix on the
            // expected value.
            Assert.Equal(0xFF0000u, line.GetLineColor());
            Assert.Equal(new[] { "EndPointY", "LineColor" }, changed);
        }

        [Fact]
        public void FactoryMakesTheDataObjectOfEachPrimitiveKind()
        {
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            // One assertion per primitive kind shows that the factory picks the data object type
            // from the host interface.
            Assert.IsType<SdCircleDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectCircle>()));
            Assert.IsType<SdArcDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectArc>()));
            Assert.IsType<SdPictureDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectPicture>()));
            Assert.IsType<SdTextDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectText>()));
            Assert.IsType<SdRegionDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectRegion>()));
            Assert.IsType<SdVirtualModuleDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IVirtualModuleDrawingObject>()));
            Assert.Null(factory.CreateDataObjectFromExternalProcess(HostObject.Create<IDrawingObjectLine>()));
        }
    
        [Fact]
        public void RectangleSizeEditsGoBackToTheRectangle()
        {
            var rectangle = HostObject.Create<IDrawingObjectRectangle>();
            var dataObject = Assert.IsType<SdRectangleDataObject>(LoadSdProvider().CreateDataObjectFromExternalObject(rectangle));

            dataObject.Width = 30;
            dataObject.Height = 20;

            // Width is confirmed on the host rectangle, while Height is confirmed only as the data
            // object reads it back.
            Assert.Equal(30, rectangle.GetWidth());
            Assert.Equal(20, dataObject.Height);
        }

        [Fact]
        public void NoteListsItsElementsNumberedInOrder()
        {
            var note = HostObject.Create<IDrawingObjectNote>();
            var first = HostObject.Create<IDrawingObjectNoteElement>();
            HostObject.Answer(first, "GetBorderStyle", 2);
            // There are two elements and only the first answers a border style, so both the
            // numbering and a write to the second element can be seen.
            HostObject.Answer(note, "GetElements", new[] { first, HostObject.Create<IDrawingObjectNoteElement>() });
            var dataObject = Assert.IsType<SdNoteDataObject>(new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>()).CreateDataObjectFromExternalObject(note));

            dataObject.TitleText = "Power";
            var elements = dataObject.NoteElements;

            Assert.Equal("Power", note.GetTitle());
            // Numbers are strings counted from 1 in the host's order, so elements 0 and 1 show as
            // 1 and 2.
            Assert.Equal(new[] { "1", "2" }, elements.Select(e => e.Number));
            // The host's border style 2 is shown by its name, Rectangle.
            Assert.Equal("Rectangle", elements[0].BorderStyle.Value);
            // Picking entry 3 of BorderStyles writes 3 back through the element's wrapped host
            // object.
            elements[1].BorderStyle = elements[1].BorderStyles[3];
            Assert.Equal(3, ((IDrawingObjectNoteElement)elements[1].WrappedObject).GetBorderStyle());
        }
    
        [Fact]
        public void EmptySelectionShowsTheDocumentAndItsEditsGoBack()
        {
            var provider = LoadSdProvider();
            var drawing = HostObject.Create<IDrawingDocument>();
            var options = HostObject.Create<IDrawingDocumentOptions>();
            HostObject.Answer(drawing, "GetDocumentOptions", options);
            var document = HostObject.Create<IServerDocument>(typeof(ISystemDesignServerDrawingDocument));
            HostObject.Answer(document, "GetCurrentDocument", drawing);

            // With nothing selected, GetEmptySelectionObject supplies the object for the whole
            // document; its out value is discarded here.
            var dataObject = Assert.IsType<SdDocumentDataObject>(provider.CreateDataObjectFromExternalObject(provider.GetEmptySelectionObject(document, out _)));
            // GridSize goes to the drawing and SizingMode goes to the options object that
            // GetDocumentOptions returns, so both write paths are exercised.
            dataObject.GridSize = 2.5;
            dataObject.SizingMode = SheetSizingMode.Custom;

            Assert.Equal(2.5, drawing.GetGridSize());
            Assert.Equal(SheetSizingMode.Custom, options.GetSheetSizingMode());
            // No measurement-system answer was set, yet the data object still reports Metric.
            Assert.Equal(Rt_SystemDesign.MeasurementSystem.Metric, dataObject.MeasurementSystem);
        }
    
        [Fact]
        public void RectangleViewModelWritesTheWidthThroughItsDataObject()
        {
            var rectangle = HostObject.Create<IDrawingObjectRectangle>();
            var viewModel = new Melnotro.Designer.InteractiveProperties.Providers.SD.Views.SdRectangleViewModel();
            ((IViewModel)viewModel).DataObjects = new IDataObject[] { LoadSdProvider().CreateDataObjectFromExternalObject(rectangle) };

            // The view model forwards Width to its data object, which writes it to the host.
            // Reading Width back then returns 12 as well.
            viewModel.Width = 12;

            Assert.Equal(12, rectangle.GetWidth());
            Assert.Equal(12, viewModel.Width);
        }
    
        [Fact]
        public void ConnectionListsItsNetsAndRemovesTheChosenWire()
        {
            var connection = HostObject.Create<IConnectionDrawingObject>();
            var net = HostObject.Create<IDrawingObjectConnectionNet>();
            HostObject.Answer(net, "GetPhysicalConnectionId", 7);
            HostObject.Answer(connection, "GetConnectionNets", new[] { net });
            var designator = HostObject.Create<ILinkedPropertySource>();
            HostObject.Answer(connection, "GetDesignator", designator);
            int removed = 0;
            // The answer records the wire id that the data object passes as the first argument.
            HostObject.Answer(connection, "RemoveWire", args => removed = (int)args[0]);
            var dataObject = Assert.IsType<SdConnectionDataObject>(LoadSdProvider().CreateDataObjectFromExternalObject(connection));

            // Designator is written into the linked property source that GetDesignator returns,
            // not onto the connection itself.
            dataObject.Designator = "W1";
            // The removed wire is named by its physical connection id, 7. The null call must not
            // reach the host, so removed stays 7.
            dataObject.RemoveWire(dataObject.ConnectionNets.Single());
            dataObject.RemoveWire(null);

            Assert.Equal(7, removed);
            Assert.Equal("W1", designator.GetValue());
        }
    
        [Fact]
        public void ModuleEntryShowsItsMatedConnectionEntryAndItsPinsInOrder()
        {
            // The module entry is made with IDrawingObjectWithMatedEntry as well, and its
            // GetMatedEntry answer is the connection entry below.
            var moduleEntry = HostObject.Create<IModuleEntryDrawingObject>(typeof(IDrawingObjectWithMatedEntry));
            var matedEntry = HostObject.Create<IConnectionEntryDrawingObject>();
            HostObject.Answer(moduleEntry, "GetMatedEntry", matedEntry);
            HostObject.Answer(matedEntry, "GetTerminationType", TerminationType.CrimpFerrule);
            var part = HostObject.Create<IDrawingObjectMatedPartMap>();
            HostObject.Answer(part, "GetMatedPins", new[] { "10", "9" }.Select(name =>
            {
                var pin = HostObject.Create<IDrawingObjectMatedPinMap>();
                HostObject.Answer(pin, "GetPin", name);
                return pin;
            }).ToArray());
            HostObject.Answer(moduleEntry, "GetMatedParts", new[] { part });
            var dataObject = Assert.IsType<SdModuleEntryDataObject>(LoadSdProvider().CreateDataObjectFromExternalObject(moduleEntry));

            // MatedComponent wraps the host's mated entry, and IsCrimpFerrule follows from that
            // entry's termination type.
            var mated = Assert.IsType<SdConnectionEntryDataObject>(dataObject.MatedComponent);

            Assert.True(mated.IsCrimpFerrule);
            // The host gives 10 then 9 and the result lists 9 before 10. That is neither the
            // host's order nor plain string order, where 10 would sort first.
            Assert.Equal(new[] { "9", "10" }, dataObject.MatedPins.Select(p => p.Pin));
        }
    
        [Fact]
        public void PlacedComponentUpdatesToTheVaultRevisionAndShowsItsSource()
        {
            var placed = HostObject.Create<IPlaceableComponentDrawingObject>();
            var component = HostObject.Create<ILinkedSchComponent>();
            HostObject.Answer(placed, "GetSchComponent", component);
            bool entriesUpdated = false;
            HostObject.Answer(placed, "UpdateEntries", args => entriesUpdated = true);
            var dataObject = Assert.IsType<SdPlaceableComponentDataObject>(LoadSdProvider().CreateDataObjectFromExternalObject(placed));
            // Before any update the component counts as coming from the project.
            Assert.Equal(Melnotro.Designer.InteractiveProperties.Common.Contracts.ComponentSource.Project, dataObject.Source);

            // Updating to a vault revision stores the revision guid, asks the host to update the
            // entries and switches the source to Vault.
            dataObject.UpdateToVaultItemRevision(new Melnotro.Designer.InteractiveProperties.Common.Contracts.UpdateItemRevisionData { VaultGuid = "V", ItemGuid = "I", RevisionGuid = "R" });

            Assert.Equal("R", dataObject.RevisionGUID);
            Assert.True(entriesUpdated);
            Assert.Equal(Melnotro.Designer.InteractiveProperties.Common.Contracts.ComponentSource.Vault, dataObject.Source);
        }

        [Fact]
        public void ModuleEditsItsFunctionalBlocksAndMergesOnlyGivenEntries()
        {
            var module = HostObject.Create<IModuleDrawingObject>();
            var block = HostObject.Create<IDrawingObjectFunctionalBlock>();
            HostObject.Answer(module, "GetFunctionalBlocks", new[] { block });
            int merges = 0;
            HostObject.Answer(module, "MergeEntries", args => merges++);
            var dataObject = Assert.IsType<SdModuleDataObject>(LoadSdProvider().CreateDataObjectFromExternalObject(module));

            // The functional block wrapper writes its title straight to the host block.
            dataObject.FunctionalBlocks.Single().Title = "Power stage";
            // A wrapper around a string is not a drawing entry and is passed over. Only the
            // wrapper around an IDrawingObjectEntry reaches MergeEntries, hence exactly one merge.
            dataObject.MergeEntries(new[] { new Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD.SdEntryWrapper("none") });
            dataObject.MergeEntries(new[] { new Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD.SdEntryWrapper(HostObject.Create<IDrawingObjectEntry>()) });

            Assert.Equal("Power stage", block.GetTitle());
            Assert.Equal(1, merges);
        }
    }
}
