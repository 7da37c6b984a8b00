/*
 * Builds the common services through CommonDependencyContainerConfigurator and checks the resolved
 * layer helper against wrapped layers. It then round-trips text justifications through their board
 * and schematic forms.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autofac;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class CommonServicesTests
    {
        /// <summary>
        /// A minimal wrapper around a layer with the given ID. Its events have empty accessors
        /// since nothing here raises them.
        /// </summary>
        private class LayerWrapper : IBaseWrapper
        {
            public LayerWrapper(uint id)
            {
                WrappedObject = new Basic.TV7_Layer { ID = id };
            }

            public object WrappedObject { get; }
            public int SelectionKey => 0;
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public event EventHandler<WrapperPropertyChangedEventArgs> WrapperPropertyChanged { add { } remove { } }
        }

        [Fact]
        public void TheConfiguredLayerServiceTellsTheLayers()
        {
            var builder = new ContainerBuilder();
            CommonDependencyContainerConfigurator.Configure(builder);
            var container = builder.Build();

            var layers = container.Resolve<ILayerHelperService>();
            // Top, bottom and multi-layer are told apart by the wrapped layer's ID.
            Assert.True(layers.IsTopLayer(new LayerWrapper(Basic.TV7_Layer.eTopLayer)));
            Assert.False(layers.IsTopLayer(new LayerWrapper(Basic.TV7_Layer.eBottomLayer)));
            Assert.True(layers.IsBottomLayer(new LayerWrapper(Basic.TV7_Layer.eBottomLayer)));
            Assert.True(layers.IsMultiLayer(new LayerWrapper(Basic.TV7_Layer.eMultiLayer)));
            // A null wrapper is answered with false instead of an exception.
            Assert.False(layers.IsMultiLayer(null));
        }

        [Fact]
        public void JustificationsMapToBoardAndSchematicValues()
        {
            // Every justification except None comes back unchanged from its board form.
            foreach (TextJustification justification in Enum.GetValues(typeof(TextJustification)).Cast<TextJustification>().Where(j => j != TextJustification.None))
            {
                Assert.Equal(justification, TextJustificationHelper.FromPcbTextJustification(TextJustificationHelper.ToPcbTextJustification(justification)));
            }

            // Manual does not survive the schematic round trip and comes back as BottomLeft, while
            // TopRight comes back unchanged.
            Assert.Equal(TextJustification.BottomLeft, TextJustificationHelper.FromSchTextJustification(TextJustificationHelper.ToSchTextJustification(TextJustification.Manual)));
            Assert.Equal(TextJustification.TopRight, TextJustificationHelper.FromSchTextJustification(TextJustificationHelper.ToSchTextJustification(TextJustification.TopRight)));
            // A value outside the enumeration throws UnexpectedCaseException rather than mapping
            // to a default.
            Assert.Throws<UnexpectedCaseException>(() => TextJustificationHelper.ToPcbTextJustification((TextJustification)99));
        }
    }
}
