/*
 * Tests the primitive defaults in two parts. The PrimitiveDefaults mapping copies default objects,
 * and PrimitiveDefaultPropertyViewModel edits one member of a default model through a selector and
 * tracks whether it has changed. LineStyleProperty binds the view model to
 * PrimitiveDefaultLine.LineStyle, so the edit, cancel and equal-value rules can be driven
 * directly.
 */
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults;
using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;
using Xunit;

namespace SystemDesign.Tests
{
    public class PrimitiveDefaultsTests
    {
        private class LineStyleProperty : PrimitiveDefaultPropertyViewModel<LineStyle, PrimitiveDefaultLine>
        {
            /// <summary>
            /// Passes the property and group resources, the model, and the selector l =&gt;
            /// l.LineStyle, which names the member being edited.
            /// </summary>
            public LineStyleProperty(PrimitiveDefaultLine line)
                : base(PrimitiveDefaultsResources.Properties.LineStyle, PrimitiveDefaultsResources.Groups.Visualization, line, l => l.LineStyle)
            {
            }
        }

        [Fact]
        public void DefaultsAreCopiedToNewInstancesAndLinkedPropertiesThroughClone()
        {
            var mapper = new MapperFactory().GetMapper(MapperDestination.PrimitiveDefaults);
            var line = new PrimitiveDefaultLine { LineStyle = new LineStyle { Thickness = 2 } };
            var property = new PrimitiveDefaultLinkedProperty { Name = "Designator" };

            var lineCopy = mapper.Map<PrimitiveDefaultLine>(line);
            var propertyCopy = mapper.Map<PrimitiveDefaultLinkedProperty>(property);

            Assert.NotSame(line, lineCopy);
            // The mapped line is a new object but holds the same LineStyle instance, so this
            // member is shared rather than copied.
            Assert.Same(line.LineStyle, lineCopy.LineStyle);
            Assert.NotSame(property, propertyCopy);
            Assert.Equal("Designator", propertyCopy.Name);
        }

        [Fact]
        public void EditedDefaultIsWrittenToTheModelAndCancelRestoresIt()
        {
            var original = new LineStyle();
            var line = new PrimitiveDefaultLine { LineStyle = original };
            var property = new LineStyleProperty(line);

            property.BeginEdit();
            property.Value = new LineStyle { Thickness = 3 };
            Assert.True(property.IsModified);
            // Setting Value during the edit already writes the new style into the model, before
            // any end of edit.
            Assert.Equal(3, line.LineStyle.Thickness);

            property.CancelEdit();
            // CancelEdit puts back the very instance held at BeginEdit and clears IsModified.
            Assert.Same(original, line.LineStyle);
            Assert.False(property.IsModified);
        }

        [Fact]
        public void AssigningAnEqualValueLeavesTheDefaultUnmodified()
        {
            var style = new LineStyle();
            var property = new LineStyleProperty(new PrimitiveDefaultLine { LineStyle = style });

            property.Value = style;

            Assert.False(property.IsModified);
        }
    }
}
