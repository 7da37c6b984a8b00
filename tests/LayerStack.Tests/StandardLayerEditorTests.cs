/*
 * Checks the StandardLayerEditor rules that decide whether a stack change is allowed. These are
 * limits on plane and signal counts, planes kept inside the outer signal layers, and outer
 * electric layers locked in place and in certain properties. The nested Editor subclass exposes
 * the protected rules. Layer and Stack build layers typed by LayerKind, and stack infos whose top
 * and bottom electric layers are the first and last electric layers in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.ExtensibleLibraries;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.LayerSchema;
using Melnotro.LayerStackManager.Services;
using Melnotro.LayerStackManager.StandardStackup.Editors;
using Xunit;

namespace LayerStack.Tests
{
    public class StandardLayerEditorTests
    {
        // The engine calls these protected rules; the test reaches them the same way, by derivation.
        class Editor : StandardLayerEditor
        {
            public Editor() : base(HostObject.Create<IStackupDocumentInternal>()) { }
            public bool CanTransform(ILayerStackInfo before, ILayerStackInfo after) => IsLayerStackTransformationValid(before, after);
            public bool CanEdit(IStackup stackup, ILayer layer, IPropertyMetadata property) => CanEditPropertyImpl(stackup, layer, property);
            public bool NotMovable(ILayerStackInfo stack, ILayer layer) => IsLayerNotMovable(stack, layer);
        }

        static ILayer Layer(LayerKind kind)
        {
            var metadata = HostObject.Create<ILayerTypeMetadata>();
            HostObject.Answer(metadata, "Kind", kind);
            var layer = HostObject.Create<ILayer>();
            HostObject.Answer(layer, "TypeMetadata", metadata);
            return layer;
        }

        /// <summary>
        /// MasterLayers and AllLayers return the same list, and the outermost electric layers are
        /// picked with IsElectric. A list with no electric layer would make First throw.
        /// </summary>
        static ILayerStackInfo Stack(IEnumerable<ILayer> layers)
        {
            var list = layers.ToList();
            var stack = HostObject.Create<ILayerStackInfo>();
            HostObject.Answer(stack, "MasterLayers", list);
            HostObject.Answer(stack, "AllLayers", list);
            HostObject.Answer(stack, "TopElectricLayer", list.First(l => l.IsElectric()));
            HostObject.Answer(stack, "BotElectricLayer", list.Last(l => l.IsElectric()));
            return stack;
        }

        /// <summary>
        /// Yields a lazy sequence that creates new layer objects on every enumeration; Stack copies
        /// it into a list once so the same objects are used throughout.
        /// </summary>
        static IEnumerable<ILayer> Layers(int count, LayerKind kind) => Enumerable.Range(0, count).Select(_ => Layer(kind));

        [Fact]
        public void PlaneCountAboveTheLimitIsRefusedUnlessTheStackShrinks()
        {
            var top = Layer(LayerKind.ElectricSignal);
            var bottom = Layer(LayerKind.ElectricSignal);
            // Two signal layers surround the given number of planes. Each call builds a fresh
            // stack that reuses top and bottom.
            ILayerStackInfo WithPlanes(int planes) => Stack(new[] { top }.Concat(Layers(planes, LayerKind.ElectricPlane)).Concat(new[] { bottom }));
            var editor = new Editor();

            // 16 planes is still allowed and 16 to 17 is refused. Going from 18 to 17 passes even
            // though both exceed 16, because the count shrinks.
            Assert.True(editor.CanTransform(WithPlanes(15), WithPlanes(16)));
            Assert.False(editor.CanTransform(WithPlanes(16), WithPlanes(17)));
            Assert.True(editor.CanTransform(WithPlanes(18), WithPlanes(17)));
        }

        [Fact]
        public void SignalCountAboveTheLimitIsRefused()
        {
            var editor = new Editor();

            // 32 signal layers may not grow to 33.
            Assert.False(editor.CanTransform(Stack(Layers(32, LayerKind.ElectricSignal)), Stack(Layers(33, LayerKind.ElectricSignal))));
        }

        [Fact]
        public void MovingAPlaneToTheOutsideOfTheStackIsRefused()
        {
            var signal = Layer(LayerKind.ElectricSignal);
            var plane = Layer(LayerKind.ElectricPlane);
            var bottom = Layer(LayerKind.ElectricSignal);
            var editor = new Editor();

            // A plane moved above the top signal layer or below the bottom one is refused. A stack
            // that already has the plane outside, and does not change, passes.
            Assert.False(editor.CanTransform(Stack(new[] { signal, plane, bottom }), Stack(new[] { plane, signal, bottom })));
            Assert.False(editor.CanTransform(Stack(new[] { signal, plane, bottom }), Stack(new[] { signal, bottom, plane })));
            Assert.True(editor.CanTransform(Stack(new[] { plane, signal, bottom }), Stack(new[] { plane, signal, bottom })));
        }

        [Fact]
        public void OuterElectricLayersKeepPlacementAndOrientationAndStayInPlace()
        {
            var top = Layer(LayerKind.ElectricSignal);
            var inner = Layer(LayerKind.ElectricSignal);
            var bottom = Layer(LayerKind.ElectricSignal);
            // The solder mask and core are not electric, so top is the first electric layer and
            // bottom the last.
            var stack = Stack(new[] { Layer(LayerKind.SolderMask), top, Layer(LayerKind.IsolationCore), inner, bottom });
            var stackup = HostObject.Create<IStackup>();
            HostObject.Answer(stackup, "GetLayerStackInfo", stack);
            // Builds property metadata whose Id carries the given name; the rules match properties
            // by that name.
            IPropertyMetadata Property(string name)
            {
                var id = HostObject.Create<IPropertyId>();
                HostObject.Answer(id, "Name", name);
                var property = HostObject.Create<IPropertyMetadata>();
                HostObject.Answer(property, "Id", id);
                return property;
            }
            var editor = new Editor();

            // ComponentPlacement on the top layer and CopperOrientation on the bottom layer are
            // locked. Placement on an inner layer and Thickness on an outer layer stay editable.
            Assert.False(editor.CanEdit(stackup, top, Property("ComponentPlacement")));
            Assert.False(editor.CanEdit(stackup, bottom, Property("CopperOrientation")));
            Assert.True(editor.CanEdit(stackup, inner, Property("ComponentPlacement")));
            Assert.True(editor.CanEdit(stackup, top, Property("Thickness")));
            // The outermost electric layer cannot be moved; an inner signal layer can.
            Assert.True(editor.NotMovable(stack, top));
            Assert.False(editor.NotMovable(stack, inner));
        }
    }
}
