/*
 * Tests the Serialization mapping profile, which turns drawing items into V1 data objects and
 * back. Map passes two dictionaries into every call. In styles, fonts are stored once and referred
 * to by id; from logicalObjects, saved ids are resolved back to objects. Both live on the test
 * instance, so all maps in one test share them, which is how two texts with the same font get the
 * same style id.
 */
using System.Collections.Generic;
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics;
using AutoMapper;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.Services.Serialization;
using Xunit;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;

namespace SystemDesign.Tests
{
    public class SerializationConfigurationTests
    {
        private static readonly ArgbColor Red = new ArgbColor { A = 255, R = 255 };
        private readonly IMapper mapper = new MapperFactory().GetMapper(MapperDestination.Serialization);
        private readonly Dictionary<StyleType, IList<object>> styles = new Dictionary<StyleType, IList<object>>();
        private readonly Dictionary<int, BaseLogicalObject> logicalObjects = new Dictionary<int, BaseLogicalObject>();

        /// <summary>
        /// With no destination the mapper creates a new object. With one, it maps onto that object,
        /// passing the runtime source type so that the map for the actual class is chosen.
        /// </summary>
        private TDestination Map<TDestination>(object source, TDestination destination = default(TDestination)) where TDestination : class
        {
            void Options(IMappingOperationOptions opts)
            {
                opts.Items[MappingHelper.StylesKey] = styles;
                opts.Items[MappingHelper.LogicalObjectsKey] = logicalObjects;
            }
            return destination == null ? mapper.Map<TDestination>(source, Options) : (TDestination)mapper.Map(source, destination, source.GetType(), typeof(TDestination), Options);
        }

        [Fact]
        public void ConfigurationPassesItsOwnValidityCheck()
        {
            // AutoMapper's check fails if any destination member is neither mapped nor ignored.
            new SerializationConfiguration().AssertConfigurationIsValid();
        }

        [Fact]
        public void TextIsSavedWithItsFontAsSharedStyleIdAndLoadedBack()
        {
            var font = new FontStyle { FamilyName = "Arial", Size = 10 };
            var parent = new TextDocumentItem(1);
            var text = new TextDocumentItem(7) { Parent = parent, Text = "Power", Font = font, Color = Red, Rect = new Rect(1, 2, 30, 10), Rotation = OrthogonalRotation.Ccw90 };
            var other = new TextDocumentItem(8) { Font = font };

            var data = Map<TextData>(text);
            var otherData = Map<TextData>(other);
            var loaded = Map<TextDocumentItem>(data);

            // The font is the first style stored, so it gets id 0. The second text with the same
            // font reuses that id instead of adding a new entry.
            Assert.Equal(0, data.FontStyleId);
            Assert.Equal(0, otherData.FontStyleId);
            Assert.Equal(1, data.ParentId);
            // Loading looks the id up in the same styles dictionary, so the loaded text gets the
            // very FontStyle object, not a copy.
            Assert.Same(font, loaded.Font);
            Assert.Equal(7, loaded.Id);
            Assert.Equal("Power", loaded.Text);
            Assert.Equal(Red, loaded.Color);
            Assert.Equal(new Rect(1, 2, 30, 10), loaded.Rect);
            Assert.Equal(OrthogonalRotation.Ccw90, loaded.Rotation);
        }

        [Fact]
        public void NullStructuresInSavedDataLeaveTheItemsValues()
        {
            var text = new TextDocumentItem(3) { Rotation = OrthogonalRotation.Ccw180, Selectable = false };

            // TextData leaves its structure members null. The map skips them, so the item's
            // rotation and Selectable survive while Text is overwritten.
            Map(new TextData { Id = 3, Text = "New" }, text);

            Assert.Equal("New", text.Text);
            Assert.Equal(OrthogonalRotation.Ccw180, text.Rotation);
            Assert.False(text.Selectable);
        }

        [Fact]
        public void LinkedPropertyKeepsItsLogicalObjectByIdAndAMissingSourceSavesNoId()
        {
            var module = new BaseLogicalObject { Id = 42, Designator = "M1" };
            // Registering the object under its id lets the loaded property find the same object
            // again.
            logicalObjects[42] = module;
            var property = new LinkedPropertyDocumentItem(5, module, "Designator", "Value") { Name = "Designator", Value = "M1" };

            var data = Map<LinkedPropertyData>(property);
            var loaded = Map<LinkedPropertyDocumentItem>(data);
            var unlinked = Map<LinkedPropertyData>(new LinkedPropertyDocumentItem(6, null, "A", "B"));

            Assert.Equal(42, data.LogicalObjectId);
            Assert.Equal("M1", data.DirectValue);
            Assert.Same(module, loaded.Source);
            Assert.Equal("Value", loaded.PropertyValuePath);
            Assert.Equal("Designator", loaded.Name);
            // With no source there is no id to save, and an item without a parent saves a null
            // ParentId.
            Assert.Null(unlinked.LogicalObjectId);
            Assert.Null(unlinked.ParentId);
        }
    }
}
