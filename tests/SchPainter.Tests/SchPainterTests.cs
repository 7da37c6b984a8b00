/*
 * Checks that the schematic painter turns host objects into the right pixels, hit-test results and
 * SVG output. NewContext or Prepare gives each test a fresh context with a fixed world-to-pixel
 * mapping: pixel x is X / 10000 and pixel y is (2000000 - Y) / 10000, so world Y grows upwards.
 * NewObject builds a host object and answers the getters that every drawer reads, and each test
 * then answers the getters its own kind of object needs. A test hands its objects to
 * Export_ToScreen_Show, which collects them in the context's draw group, and only then calls Paint
 * to render that group into a white 200 by 200 bitmap whose pixels are sampled. No state is shared
 * between tests, because each one builds its own context and objects.
 */
using System.Drawing;
using Interop;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using SharpDX.Mathematics.Interop;
using Xunit;

namespace SchPainter.Tests
{
    /// <summary>
    /// Colours are given as uint values that the tests expect to paint with red in the low byte:
    /// 0x0000FF paints Color.Red and 0xFF0000 paints Color.Blue. The asserts sample pixels one or
    /// more pixels inside the shapes, or use a set of nearby pixels, so a rounding difference of
    /// one pixel does not fail them.
    /// </summary>
    public class SchPainterTests
    {
        // 1 pixel is 10000 units; the 200 pixel bitmap shows world (0..2000000, 0..2000000).
        private static SchPainterContext NewContext()
        {
            // Init takes the hot-spot factory and font manager; Prepare runs after it and fills in
            // the rest of the state that drawing reads.
            var context = new SchPainterContext();
            context.Init(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
            return Prepare(context);
        }

        /// <summary>
        /// Shared by NewContext and by the tests that take their context from a painter, so both
        /// kinds of test draw with the same mapping, group and owner document.
        /// </summary>
        private static SchPainterContext Prepare(SchPainterContext context)
        {
            context.Preferences = HostObject.Create<IPreferences>();
            context.WireManager = HostObject.Create<IWirerManager>();
            // 0.0001 pixels per unit, so 10000 units make one pixel and 2000000 units span the 200
            // pixel bitmap.
            context.Settings.ZoomFactor = 0.0001;
            // Top is the larger Y, which makes the mapping flip Y: Y = 1500000 lands on row
            // (2000000 - 1500000) / 10000 = 50.
            context.Settings.VirtualRect = new TMyRect { Left = 0, Top = 2000000, Right = 2000000, Bottom = 0 };
            // Copied after the zoom and the virtual rectangle are set, so the graphics get the
            // transform that belongs to those two settings.
            context.Graphics.WorldTransform = context.Settings.DrawTransform;
            // Export_ToScreen_Show collects drawn items into this group, and Paint later draws
            // context.Graphics, which holds it.
            context.DrawGroup = context.Graphics.CreateOrFindGroup(null, SchematicConstants.DocumentMainGroup);
            context.DrawProperties.OwnerDocument = HostObject.Create<ISchDocument>();
            // Every test's owner document reports that it can be edited in the current view.
            HostObject.Answer(context.DrawProperties.OwnerDocument, "IsEditableInCurrentView", true);
            return context;
        }

        /// <summary>
        /// The extra interfaces in also are added to the created object, for drawers that cast to
        /// them; the wire, for example, needs ISchVirtualParametersContainer and IBasicContainer.
        /// The answers make an enabled, error-free object with no graphical container, a small
        /// solid line and the given colour; a test overrides any of them by answering the same
        /// getter again.
        /// </summary>
        private static T NewObject<T>(TObjectId objectId, string uniqueId, uint color, params System.Type[] also) where T : class, IGraphicalObject
        {
            var drawObject = HostObject.Create<T>(also);
            HostObject.Answer(drawObject, "GetState_ObjectId", objectId);
            HostObject.Answer(drawObject, "GetState_UniqueId", uniqueId);
            HostObject.Answer(drawObject, "GetState_EnableDraw", true);
            HostObject.Answer(drawObject, "GetState_GraphicalContainer", (object)null);
            HostObject.Answer(drawObject, "GetState_Color", color);
            HostObject.Answer(drawObject, "GetState_ErrorKind", RT_Workspace.TErrorKind.eErrorKind_None);
            HostObject.Answer(drawObject, "GetState_LineWidth", TSize.eSmall);
            HostObject.Answer(drawObject, "GetState_LineStyle", TLineStyle.eLineStyleSolid);
            return drawObject;
        }

        // SchGdiGraphics passes a translucent fill's alpha through gdi32's GdiComment, which Mono
        // lacks; plainGdi renders through GeometryMaker's own GdiGraphics instead.
        private static Bitmap Paint(SchPainterContext context, bool plainGdi = false)
        {
            // The bitmap is 200 by 200 pixels, which matches the 2000000-unit square the context
            // maps.
            var bitmap = new Bitmap(200, 200);
            using (var image = Graphics.FromImage(bitmap))
            {
                // White is the baseline colour that every "nothing drawn here" assert compares
                // against.
                image.Clear(Color.White);
                // The device context has to be released, after the painter graphics are disposed,
                // before the bitmap is returned and read.
                var dc = image.GetHdc();
                using (var graphics = plainGdi ? new GdiGraphics(dc) : new SchGdiGraphics(dc))
                    context.Graphics.Draw(graphics, new RawRectangleF(0, 0, 200, 200), 1);
                image.ReleaseHdc(dc);
            }
            return bitmap;
        }

        /// <summary>
        /// The wire runs from pixel (20, 50) to (180, 50); the rectangle's corners land at (30, 80)
        /// and (170, 160).
        /// </summary>
        [Fact]
        public void WireAndRectangleAreDrawnThroughSchGdiGraphicsIntoABitmap()
        {
            var context = NewContext();
            var wire = NewObject<IWire>(TObjectId.eWire, "W1", 0x0000FF, typeof(ISchVirtualParametersContainer), typeof(IBasicContainer));
            HostObject.Answer(wire, "GetState_VerticesCount", 2);
            // Vertex index 1 gives the left end and every other index gives the right end, so the
            // two vertices are read as 1 and 2.
            HostObject.Answer(wire, "GetState_Vertex", args => (int)args[0] == 1 ? new TLocation { X = 200000, Y = 1500000 } : new TLocation { X = 1800000, Y = 1500000 });
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, wire), false, false);
            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, rectangle), false, false);

            using (var bitmap = Paint(context))
            {
                // Samples one point on the wire, one on the rectangle's left side, one on its
                // bottom side and one in its middle; the white middle shows the rectangle is drawn
                // as an outline only.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 160).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 120).ToArgb());
            }
        }

        /// <summary>
        /// Builds the painter through the factory instead of a context, then draws the same
        /// rectangle as the first test.
        /// </summary>
        [Fact]
        public void PainterFromTheLoadedFactoryDrawsAnObjectIntoABitmap()
        {
            // As the data model does: the factory is found by name in Melnotro.Sch.Painter.dll.
            var factory = (ISCHPainterFactory)System.Activator.CreateInstance(System.Type.GetType("Melnotro.Sch.Painter.PainterFactory, Melnotro.Sch.Painter", true));
            var painter = (Melnotro.Sch.Painter.SchPainter)factory.CreatePainter(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
            // Prepare changes painter.Context in place; the painter draws through that same
            // context, and Paint reads it.
            var context = Prepare(painter.Context);
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });

            painter.Export_ToScreen_Show(rectangle, TDrawQuality.eDefaultDraw, false, false, false);

            using (var bitmap = Paint(context))
            {
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
                // Row 190 is world Y = 100000, below the rectangle's lower side at row 160, so it
                // must stay white.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 190).ToArgb());
            }
        }

        /// <summary>
        /// The mask's corners map to pixels (30, 30) and (170, 170), but a collapsed mask must draw
        /// only near its top left corner.
        /// </summary>
        [Fact]
        public void CollapsedCompileMaskDrawsOnlyItsButtonCorner()
        {
            var context = NewContext();
            var mask = NewObject<ICompileMask>(TObjectId.eCompileMask, "M1", 0xFF0000);
            HostObject.Answer(mask, "GetState_Collapsed", true);
            HostObject.Answer(mask, "GetState_Location", new TLocation { X = 300000, Y = 1700000 });
            HostObject.Answer(mask, "GetState_Corner", new TLocation { X = 1700000, Y = 300000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, mask), false, false);

            // Drawn through GeometryMaker's GdiGraphics, as in every test that passes true.
            using (var bitmap = Paint(context, true))
            {
                // (30, 80) is on the left side near the top corner, (30, 150) is further down that
                // side, and (100, 50) is inside the upper half; only the first may be painted.
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(30, 80).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(30, 150).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
            }
        }

        /// <summary>
        /// The component owns no geometry; what it draws comes from the iterator it creates, which
        /// yields the rectangle once and then null.
        /// </summary>
        [Fact]
        public void ComponentDrawsThePrimitivesOfItsCurrentPart()
        {
            var context = NewContext();
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000, typeof(ISch_BasicContainer));
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });
            var iterator = HostObject.Create<ISch_Iterator>();
            var filters = new System.Collections.Generic.List<string>();
            // Records every call, so the assert below can check that the current-part filter was
            // added exactly once before the iteration.
            HostObject.Answer(iterator, "AddFilter_CurrentPartPrimitives", args => { filters.Add("CurrentPart"); return null; });
            HostObject.Answer(iterator, "FirstSchObject", rectangle);
            HostObject.Answer(iterator, "NextSchObject", (object)null);
            // The colour is 0 and the blue pixel checked later comes from the child rectangle's
            // own colour.
            var component = NewObject<IGraphicalObject>(TObjectId.eSchComponent, "C1", 0, typeof(ISchComponent), typeof(ISch_BasicContainer));
            HostObject.Answer(component, "SchIterator_Create", iterator);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, component), false, false);

            Assert.Equal(new[] { "CurrentPart" }, filters);
            using (var bitmap = Paint(context))
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
        }

        /// <summary>
        /// The pin starts at pixel (100, 150) and is 1000000 units, or 100 pixels, long.
        /// </summary>
        [Fact]
        public void ComponentDrawsItsPinLineFromThePinLocationAlongItsOrientation()
        {
            var context = NewContext();
            var pin = NewObject<ISchPin>(TObjectId.ePin, "P1", 0xFF0000, typeof(ISch_BasicContainer), typeof(ISchVirtualParametersContainer));
            HostObject.Answer(pin, "GetState_Location", new TLocation { X = 1000000, Y = 500000 });
            HostObject.Answer(pin, "GetState_Orientation", TRotationBy90.e90Deg);
            HostObject.Answer(pin, "GetState_PinLength", 1000000);
            // The pin has no virtual parameter and an empty child iterator, so its line is the
            // only thing drawn.
            HostObject.Answer(pin, "GetVirtualParameter", (object)null);
            var noChildren = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(noChildren, "FirstSchObject", (object)null);
            HostObject.Answer(pin, "SchIterator_Create", noChildren);
            foreach (var symbol in new[] { "Outer", "OuterEdge", "Inner", "InnerEdge" })
                HostObject.Answer(pin, "GetState_Symbol_" + symbol, TIeeeSymbol.iso_NoneSym);
            var iterator = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(iterator, "FirstSchObject", pin);
            HostObject.Answer(iterator, "NextSchObject", (object)null);
            var component = NewObject<IGraphicalObject>(TObjectId.eSchComponent, "C1", 0, typeof(ISchComponent), typeof(ISch_BasicContainer));
            HostObject.Answer(component, "SchIterator_Create", iterator);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, component), false, false);

            using (var bitmap = Paint(context))
            {
                // Turned 90 degrees, the pin runs up from (100, 150) to (100, 50) in pixels.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 140).ToArgb());
                // Both points on column 100 lie between the location and the far end. Row 170 is
                // below the location and (150, 100) is to the side of the line, so both stay
                // white.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 60).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 170).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(150, 100).ToArgb());
            }
        }

        /// <summary>
        /// A green document of 1000000 units square holding one red rectangle from (300000, 300000) to (700000, 700000).
        /// </summary>
        private static T NewDocumentWithARectangle<T>(TObjectId kind, string name) where T : class, IGraphicalObject
        {
            // The rectangle spans pixel columns 30 to 70 and rows 130 to 170.
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000, typeof(ISch_BasicContainer));
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 700000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 700000, Y = 300000 });
            var iterator = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(iterator, "FirstSchObject", rectangle);
            HostObject.Answer(iterator, "NextSchObject", (object)null);
            // The caller chooses the document type, for example ISheet or ISchLib, and a colour of
            // 0 leaves any visible colour to the area colour and the rectangle.
            var document = NewObject<T>(kind, name, 0, typeof(ISch_BasicContainer));
            HostObject.Answer(document, "SchIterator_Create", iterator);
            // The u suffix boxes a uint and not an int; a boxed value can only be unboxed to its
            // exact type.
            HostObject.Answer(document, "GetState_AreaColor", 0x00FF00u);
            // The bounds map to pixel columns 0 to 100 and rows 100 to 200, which is the lower
            // left quarter of the bitmap.
            HostObject.Answer(document, "GetState_OwnBoundingRectangle", new Basic.TCoordRect { Left = 0, Top = 1000000, Right = 1000000, Bottom = 0 });
            return document;
        }

        [Fact]
        public void SheetFillsItsAreaAndDrawsItsObjectsOverIt()
        {
            var context = NewContext();
            var sheet = NewDocumentWithARectangle<ISheet>(TObjectId.eSheet, "D1");

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, sheet), false, false);

            using (var bitmap = Paint(context, true))
            {
                // The sheet covers the lower left quarter; the rectangle's left side runs at 30 pixels.
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(10, 190).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 150).ToArgb());
                // Outside the sheet the pixel must be neither white nor the area colour, so the
                // space around the sheet is painted as well.
                var outside = bitmap.GetPixel(150, 50).ToArgb();
                Assert.NotEqual(Color.White.ToArgb(), outside);
                Assert.NotEqual(Color.Lime.ToArgb(), outside);
            }
        }

        /// <summary>
        /// Paints a green sheet of 1000000 units square with no objects and its visible grid on,
        /// every 200000 units, in the given style.
        /// </summary>
        private static Bitmap PaintSheetWithAVisibleGrid(TVisibleGrid style)
        {
            // The grid style comes from the context's preferences, while whether the grid is on
            // and its step come from the sheet itself.
            var context = NewContext();
            HostObject.Answer(context.Preferences, "Get_VisibleGridStyle", style);
            var noObjects = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(noObjects, "FirstSchObject", (object)null);
            var sheet = NewObject<ISheet>(TObjectId.eSheet, "D1", 0, typeof(ISch_BasicContainer));
            HostObject.Answer(sheet, "SchIterator_Create", noObjects);
            HostObject.Answer(sheet, "GetState_AreaColor", 0x00FF00u);
            HostObject.Answer(sheet, "GetState_OwnBoundingRectangle", new Basic.TCoordRect { Left = 0, Top = 1000000, Right = 1000000, Bottom = 0 });
            HostObject.Answer(sheet, "GetState_VisibleGridOn", true);
            // A step of 200000 units is 20 pixels.
            HostObject.Answer(sheet, "GetState_VisibleGridSize", 200000);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, sheet), false, false);

            return Paint(context, true);
        }

        [Fact]
        public void SheetWithAVisibleLineGridDrawsALineEveryGridStep()
        {
            using (var bitmap = PaintSheetWithAVisibleGrid(TVisibleGrid.eVisGrid_Line))
            {
                // 200000 units are 20 pixels: a grid line runs down at x = 40, none at x = 50.
                Assert.Contains(new[] { 39, 40, 41 }, x => bitmap.GetPixel(x, 150).ToArgb() != Color.Lime.ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(50, 150).ToArgb());
            }
        }

        [Fact]
        public void SheetWithAVisibleDotGridDrawsNoOutlineAroundThePaintedArea()
        {
            using (var bitmap = PaintSheetWithAVisibleGrid(TVisibleGrid.eVisGrid_Dot))
            {
                // Between two dots, 20 pixels apart, the sheet shows only its area colour.
                Assert.All(new[] { 0, 1, 50, 98, 99 }, x => Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(x, 150).ToArgb()));
                Assert.All(new[] { 100, 101, 198, 199 }, y => Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(50, y).ToArgb()));
            }
        }

        /// <summary>
        /// The three vertices map to pixels (20, 50), (100, 50) and (100, 150).
        /// </summary>
        [Fact]
        public void AutoWireBeingPlacedDrawsItsLastSegment()
        {
            var context = NewContext();
            var wire = NewObject<IWire>(TObjectId.eWire, "W1", 0x0000FF, typeof(ISchVirtualParametersContainer), typeof(IBasicContainer));
            HostObject.Answer(wire, "GetState_AutoWire", true);
            HostObject.Answer(wire, "GetState_VerticesCount", 3);
            var vertices = new[] { new TLocation { X = 200000, Y = 1500000 }, new TLocation { X = 1000000, Y = 1500000 }, new TLocation { X = 1000000, Y = 500000 } };
            // The vertex index is 1-based: vertices[index - 1].
            HostObject.Answer(wire, "GetState_Vertex", args => vertices[(int)args[0] - 1]);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, wire), false, false);

            using (var bitmap = Paint(context))
            {
                // The placed segment runs along row 50, the pending one down column 100 to row 150.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
                // (50, 50) is on the first segment and (100, 140) is on the last one.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 140).ToArgb());
            }
        }

        [Fact]
        public void PrintedShortDashedLinesRunningBackwardsAreStillDrawn()
        {
            var context = NewContext();
            // IsMetaFile marks the drawing as printed output.
            context.Settings.IsMetaFile = true;
            // L1 runs right to left from pixel (60, 100) to (20, 100), and L2 runs from (150, 140)
            // to (150, 180) as world Y falls; each is 40 pixels long.
            foreach (var (id, style, from, to) in new[]
                     {
                         ("L1", TLineStyle.tlsDash, new TLocation { X = 600000, Y = 1000000 }, new TLocation { X = 200000, Y = 1000000 }),
                         ("L2", TLineStyle.tlsDashDot, new TLocation { X = 1500000, Y = 600000 }, new TLocation { X = 1500000, Y = 200000 }),
                     })
            {
                var line = NewObject<ISchLine>(TObjectId.eLine, id, 0x0000FF);
                HostObject.Answer(line, "GetState_LineWidth", TSize.Tiny);
                HostObject.Answer(line, "GetState_LineStyle", style);
                HostObject.Answer(line, "GetState_Location", from);
                HostObject.Answer(line, "GetState_Corner", to);
                DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, line), false, false);
            }

            using (var bitmap = Paint(context, true))
            {
                // Each line is shorter than one dash period, so it is printed as a single stroke.
                Assert.Contains(new[] { 99, 100, 101 }, y => bitmap.GetPixel(40, y).ToArgb() != Color.White.ToArgb());
                Assert.Contains(new[] { 149, 150, 151 }, x => bitmap.GetPixel(x, 160).ToArgb() != Color.White.ToArgb());
            }
        }

        [Fact]
        public void LibraryFillsItsWorkspaceInItsAreaColourUnderItsObjects()
        {
            var context = NewContext();
            // This builds the same document as the sheet test, but with the library's kind and
            // type.
            var library = NewDocumentWithARectangle<ISchLib>(TObjectId.eSheetLibrary, "L1");

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, library), false, false);

            // The surface colour is checked right after the export, before painting, so it is the
            // export that sets it from the library's area colour.
            Assert.Equal(Color.Lime.ToArgb(), context.Settings.SurfaceColor.ToArgb());
            using (var bitmap = Paint(context, true))
            {
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(10, 190).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 150).ToArgb());
            }
        }

        [Fact]
        public void DisabledObjectIsBlendedIntoTheDocumentArea()
        {
            var context = NewContext();
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Disabled", true);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, rectangle), false, false);

            // The expected colour is built by the same blend the drawer is expected to use; the
            // NotEqual check then shows that the blend really changes blue, so the pixel assert
            // below cannot pass on an unblended rectangle.
            var blended = ColorManager.ModifyColor(context.Settings.FilteredObjectsBlend, Color.Blue, context.DrawProperties.DocumentAreaColor);
            Assert.NotEqual(Color.Blue.ToArgb(), blended.ToArgb());
            using (var bitmap = Paint(context))
                Assert.Equal(blended.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
            // After drawing, the object still reports its own colour; only the painted colour is
            // blended.
            Assert.Equal(0xFF0000u, rectangle.GetState_Color());
        }

        [Fact]
        public void HarnessBundleIsUnderlinedInTheDocumentsUnderlineColor()
        {
            var context = NewContext();
            // The bundle draws into the transparent back group, so the test creates that group
            // first.
            context.TransparentBackGroup = context.Graphics.CreateOrFindGroup(null, SchematicConstants.TransparentBackGroup);
            HostObject.Answer(context.DrawProperties.OwnerDocument, "Get_UnderlineColorForDrawing", 0x00FF00u);
            var bundle = NewObject<ISchHarnessBundle>(TObjectId.eHarnessBundle, "B1", 0xFF0000, typeof(ISchVirtualParametersContainer));
            HostObject.Answer(bundle, "GetState_VerticesCount", 2);
            // The bundle runs along row 50, from column 20 to column 180.
            HostObject.Answer(bundle, "GetState_Vertex", args => (int)args[0] == 1 ? new TLocation { X = 200000, Y = 1500000 } : new TLocation { X = 1800000, Y = 1500000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, bundle), false, false);

            // Passing true avoids the GdiComment route that SchGdiGraphics uses for a translucent
            // fill's alpha.
            using (var bitmap = Paint(context, true))
            {
                // A small bundle's underline is 600000 + 233333 units (83 pixels) wide, half see-through.
                var underline = bitmap.GetPixel(100, 85);
                // 35 pixels below the bundle, but still inside its half width of about 41 pixels,
                // the colour must be a translucent green over white: full green, and equal red and
                // blue below 200. Row 100 is 50 pixels away, outside the underline.
                Assert.True(underline.G == 255 && underline.R < 200 && underline.R == underline.B, underline.ToString());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 100).ToArgb());
            }
        }

        /// <summary>
        /// The hit test takes world units and needs no painting. The drawer is built directly, and
        /// the hit tester is a bare host object.
        /// </summary>
        [Fact]
        public void SelectedStraightPolygonReportsTheBorderOfTheSegmentCentreHit()
        {
            var context = NewContext();
            var corners = new[] { new TLocation { X = 300000, Y = 400000 }, new TLocation { X = 300000, Y = 1200000 }, new TLocation { X = 1700000, Y = 1200000 }, new TLocation { X = 1700000, Y = 400000 } };
            var polygon = NewObject<IStraightPolygon>(TObjectId.ePolygon, "P1", 0xFF0000);
            HostObject.Answer(polygon, "GetState_Selection", true);
            HostObject.Answer(polygon, "GetState_VerticesCount", 4);
            HostObject.Answer(polygon, "GetState_Vertex", args => corners[(int)args[0] - 1]);
            var info = DrawObjectInfo.GetObjectInfo(context, polygon);
            var hitTester = HostObject.Create<ISCHHitTester>();
            var drawer = new Melnotro.Sch.Painter.DrawGraphObject.StraightPolygonDrawGraphObject();

            // (300000, 800000) is the middle of the left side, which runs from Y 400000 to
            // 1200000. (1000000, 1200000) is the middle of the top side, which runs from X 300000
            // to 1700000.
            Assert.Equal(THitTestResult.eHTR_BorderVertical, drawer.HitTest(context, info, hitTester, 300000, 800000));
            Assert.Equal(THitTestResult.eHTR_BorderHorizontal, drawer.HitTest(context, info, hitTester, 1000000, 1200000));
        }

        [Fact]
        public void SelectedRoundRectangleTopRadiusHandlesReportTheirOwnCorners()
        {
            var context = NewContext();
            var rectangle = NewObject<IRoundRectangle>(TObjectId.eRoundRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Selection", true);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 400000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_CornerXRadius", 200000);
            HostObject.Answer(rectangle, "GetState_CornerYRadius", 200000);
            var info = DrawObjectInfo.GetObjectInfo(context, rectangle);
            var drawer = new Melnotro.Sch.Painter.DrawGraphObject.RoundRectangleDrawGraphObject();

            // Each point lies one corner radius (200000) in from the left or right side and one
            // radius from the Location's Y of 400000: 300000 + 200000 = 500000, 1700000 - 200000 =
            // 1500000, and 400000 + 200000 = 600000.
            Assert.Equal(THitTestResult.THitTest_ResizeLeftTop, drawer.HitTest(context, info, HostObject.Create<ISCHHitTester>(), 500000, 600000));
            Assert.Equal(THitTestResult.THitTest_ResizeRightTop, drawer.HitTest(context, info, HostObject.Create<ISCHHitTester>(), 1500000, 600000));
        }

        [Fact]
        public void MultichannelSheetSymbolDrawsTwoFramesBehindItself()
        {
            // The symbol spans pixel columns 30 to 130, starting at row 50 and going 80 pixels
            // down; its last frame, moved 40 pixels each way, spans columns 70 to 170 and rows 90
            // to 170.
            var context = NewContext();
            var symbol = NewObject<ISchSheetSymbol>(TObjectId.eSheetSymbol, "S1", 0xFF0000);
            HostObject.Answer(symbol, "IsMultichannel", true);
            // A solid symbol is filled with its area colour, which lets the pixel at (160, 160),
            // inside the last frame only, show lime.
            HostObject.Answer(symbol, "GetState_IsSolid", true);
            HostObject.Answer(symbol, "GetState_AreaColor", 0x00FF00u);
            HostObject.Answer(symbol, "GetState_Location", new TLocation { X = 300000, Y = 1500000 });
            HostObject.Answer(symbol, "GetState_XSize", 1000000);
            HostObject.Answer(symbol, "GetState_YSize", 800000);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, symbol), false, false);

            using (var bitmap = Paint(context))
            {
                // The last frame is 400000 units (40 pixels) right of and below the symbol.
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(160, 160).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(180, 160).ToArgb());
            }
        }

        [Fact]
        public void SheetEntryShowingItsDirectionPointsAnInputIntoTheSymbol()
        {
            var context = NewContext();
            context.Settings.Optimized = true; // no label text: fonts need WPF
            // The preference that shows the entry's direction is answered on the context's
            // preferences.
            HostObject.Answer(context.Preferences, "Get_ShowSheetEntryDirection", true);
            var entry = NewObject<ISchSheetEntry>(TObjectId.eSheetEntry, "E1", 0xFF0000);
            HostObject.Answer(entry, "GetState_ArrowKind", TArrowKind.eTriangle);
            HostObject.Answer(entry, "GetState_Style", TPortArrowStyle.ePort_None);
            HostObject.Answer(entry, "GetState_IOType", TPortIO.ePortInput);
            HostObject.Answer(entry, "GetState_Side", TLeftRightSide.eLeft);
            HostObject.Answer(entry, "GetState_AreaColor", 0x00FF00u);
            // The entry's location maps to pixel (30, 100), and the symbol width is 100 pixels.
            HostObject.Answer(entry, "GetState_Location", new TLocation { X = 300000, Y = 1000000 });
            HostObject.Answer(entry, "GetState_SymbolWidth", 1000000);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, entry), false, false);

            using (var bitmap = Paint(context))
            {
                // A triangle from the block edge (30 pixels) to its tip at 80 pixels; a plain entry
                // would be a block 100 pixels long.
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(40, 100).ToArgb());
                // (40, 100) is on the centre line near the triangle's base. (75, 70) is 30 pixels
                // above the centre line and close to the tip, where the triangle is narrow.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(75, 70).ToArgb());
            }
        }

        [Fact]
        public void InlineSpliceTurnedUpDrawsItsBarsAboveTheLocation()
        {
            var context = NewContext();
            var splice = NewObject<ISchSplice>(TObjectId.eSplice, "S1", 0xFF0000);
            HostObject.Answer(splice, "GetState_Style", TSpliceObjectStyle.EInLine);
            HostObject.Answer(splice, "GetState_Orientation", TRotationBy90.e90);
            // The location maps to pixel (100, 150); the bar 500000 units above it lies on row
            // 100.
            HostObject.Answer(splice, "GetState_Location", new TLocation { X = 1000000, Y = 500000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, splice), false, false);

            using (var bitmap = Paint(context))
            {
                // The nearer bar runs across at 500000 above the location, joined to it by a stub.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 100).ToArgb());
                // (50, 100) is on the bar and (100, 125) is on the stub between the bar and the
                // location; (150, 125) is beside the stub and must stay white.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 125).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(150, 125).ToArgb());
            }
        }

        [Fact]
        public void RectangleConnectionPointFillsASquareAroundItsLocation()
        {
            var context = NewContext();
            var point = NewObject<ISchHarnessLayoutConnectionPoint>(TObjectId.eHarnessLayoutConnectionPoint, "C1", 0xFF0000);
            HostObject.Answer(point, "GetState_Style", THarnessLayoutConnectionPointStyle.scRectangle);
            // The location maps to pixel (100, 100), so the 60-pixel square covers columns and
            // rows 70 to 130.
            HostObject.Answer(point, "GetState_Location", new TLocation { X = 1000000, Y = 1000000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, point), false, false);

            using (var bitmap = Paint(context))
            {
                // 600000 units (60 pixels) a side: the corner lies outside a circle of that width.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(72, 72).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(135, 100).ToArgb());
            }
        }

        [Fact]
        public void SvgExportFitsTheDocumentAreaIntoTheGivenRectangle()
        {
            // The factory is built directly here, not loaded by name as in the factory test.
            var painter = (Melnotro.Sch.Painter.SchPainter)new PainterFactory().CreatePainter(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
            // Prepare's return value is not needed, because it sets up painter.Context in place.
            Prepare(painter.Context);
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });
            var file = System.IO.Path.GetTempFileName();

            // As the harness document does: 0.00001 of the document's extent.
            painter.SetVirtualRectOnRect(new TRect { Right = 20, Bottom = 40 }, 0, 4000000, 2000000, 0);
            painter.Export_ToSvg(rectangle, file);

            var svg = System.IO.File.ReadAllText(file);
            // The temp file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            System.IO.File.Delete(file);
            Assert.StartsWith("<svg", svg);
            Assert.Contains("width=\"20\" height=\"40\"", svg);
            // Besides the svg root and the size, the output must contain a PNG embedded as a
            // base64 data URI.
            Assert.Contains("data:image/png;base64,", svg);
        }
        [Fact]
        public void SelectedParameterOfAWireIsTiedToTheMiddleOfTheLongestSegment()
        {
            // This test exercises Export_ToScreen_Selection for a selected parameter, not Show.
            var context = NewContext();
            var wire = NewObject<IWire>(TObjectId.eWire, "W1", 0);
            HostObject.Answer(wire, "GetState_VerticesCount", 3);
            // With the 1-based index, the three vertices are X 200000, 400000 and 1800000 on Y =
            // 1000000. The segments are 200000 and 1400000 long, and the middle of the longer one
            // is X = 1100000, which is pixel column 110.
            HostObject.Answer(wire, "GetState_Vertex", args => new TLocation { X = new[] { 0, 200000, 400000, 1800000 }[(int)args[0]], Y = 1000000 });
            var parameter = NewObject<ISchParameter>(TObjectId.eSchParameter, "P1", 0);
            HostObject.Answer(parameter, "GetState_Selection", true);
            HostObject.Answer(parameter, "GetState_Container", wire);
            // The text's bounds span pixel rows 40 to 50, above the wire's row 100.
            HostObject.Answer(parameter, "GetState_BoundingRectangle", new Basic.TCoordRect { Left = 1100000, Top = 1500000, Right = 1300000, Bottom = 1600000 });

            DrawGraphObjectBase.Export_ToScreen_Selection(context, parameter, false, true);

            // The dashed guide line runs down from the text's corner to (1100000, 1000000).
            using (var bitmap = Paint(context, true))
            {
                var marked = 0;
                // Dashes leave gaps, so the test counts painted pixels in column 110 between the
                // text and the wire and does not require every pixel to be painted.
                for (var y = 55; y < 98; y++)
                    marked += bitmap.GetPixel(110, y).ToArgb() != Color.White.ToArgb() ? 1 : 0;
                Assert.True(marked > 10, marked.ToString());
                // Column 30 is the middle of the short first segment (X 300000), so a guide tied
                // there would paint (30, 75).
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(30, 75).ToArgb());
            }
        }
        [Fact]
        public void ImageItemPaintsTheImageIntoItsDevicePixels()
        {
            // The image's drawer takes a WPF font for its error text; its geometry item is drawn here.
            var context = NewContext();
            var image = HostObject.Create<ISchImage>();
            object[] painted = null;
            // The callback keeps the arguments of the last DrawToHDC call; if the image is never
            // drawn, painted stays null and the final assert throws.
            HostObject.Answer(image, "DrawToHDC", args => painted = args);
            // The corners map to pixels (30, 80) and (170, 160), which give a width of 140 and a
            // height of 80.
            context.DrawGroup.DrawGeometryItem(new SchImageGeomeryItem(image, null, null, 300000, 1200000, 1700000, 400000, context.Settings.DrawTransform, default));

            // The bitmap is disposed at once, because only the captured arguments are checked.
            Paint(context, true).Dispose();

            // Arguments 1 to 4 must be the device rectangle as left, top, width and height in
            // pixels.
            Assert.Equal(new object[] { 30, 80, 140, 80 }, new[] { painted[1], painted[2], painted[3], painted[4] });
        }
        [Fact]
        public void HarnessConnectorOnTheRightFillsItsBraceLeftOfTheMasterEntry()
        {
            var context = NewContext();
            var connector = NewObject<ISchHarnessConnector>(TObjectId.eHarnessConnector, "H1", 0);
            HostObject.Answer(connector, "GetState_Side", TLeftRightSide.sRight);
            // The connector spans pixels (50, 50) to (150, 150), and the master entry maps to
            // (150, 100).
            HostObject.Answer(connector, "GetState_Location", new TLocation { X = 500000, Y = 1500000 });
            HostObject.Answer(connector, "GetState_MasterEntryLocation", new TLocation { X = 1500000, Y = 1000000 });
            HostObject.Answer(connector, "GetState_XSize", 1000000);
            HostObject.Answer(connector, "GetState_YSize", 1000000);
            HostObject.Answer(connector, "GetState_PrimaryConnectionPosition", 500000);
            HostObject.Answer(connector, "GetState_ArcRadius", 100000);
            HostObject.Answer(connector, "GetState_AreaColor", 0xFF0000u);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, connector), false, false);

            using (var bitmap = Paint(context, true))
            {
                // (60, 100) is inside the connector, left of the master entry, and must be
                // painted; (160, 100) is right of the entry and must stay white.
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(60, 100).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(160, 100).ToArgb());
            }
        }
    }
}
