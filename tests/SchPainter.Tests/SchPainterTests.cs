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
    public class SchPainterTests
    {
        // 1 pixel is 10000 units; the 200 pixel bitmap shows world (0..2000000, 0..2000000).
        private static SchPainterContext NewContext()
        {
            var context = new SchPainterContext();
            context.Init(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
            return Prepare(context);
        }

        private static SchPainterContext Prepare(SchPainterContext context)
        {
            context.Preferences = HostObject.Create<IPreferences>();
            context.WireManager = HostObject.Create<IWirerManager>();
            context.Settings.ZoomFactor = 0.0001;
            context.Settings.VirtualRect = new TMyRect { Left = 0, Top = 2000000, Right = 2000000, Bottom = 0 };
            context.Graphics.WorldTransform = context.Settings.DrawTransform;
            context.DrawGroup = context.Graphics.CreateOrFindGroup(null, SchematicConstants.DocumentMainGroup);
            context.DrawProperties.OwnerDocument = HostObject.Create<ISchDocument>();
            HostObject.Answer(context.DrawProperties.OwnerDocument, "IsEditableInCurrentView", true);
            return context;
        }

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
            var bitmap = new Bitmap(200, 200);
            using (var image = Graphics.FromImage(bitmap))
            {
                image.Clear(Color.White);
                var dc = image.GetHdc();
                using (var graphics = plainGdi ? new GdiGraphics(dc) : new SchGdiGraphics(dc))
                    context.Graphics.Draw(graphics, new RawRectangleF(0, 0, 200, 200), 1);
                image.ReleaseHdc(dc);
            }
            return bitmap;
        }

        [Fact]
        public void WireAndRectangleAreDrawnThroughSchGdiGraphicsIntoABitmap()
        {
            var context = NewContext();
            var wire = NewObject<IWire>(TObjectId.eWire, "W1", 0x0000FF, typeof(ISchVirtualParametersContainer), typeof(IBasicContainer));
            HostObject.Answer(wire, "GetState_VerticesCount", 2);
            HostObject.Answer(wire, "GetState_Vertex", args => (int)args[0] == 1 ? new TLocation { X = 200000, Y = 1500000 } : new TLocation { X = 1800000, Y = 1500000 });
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, wire), false, false);
            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, rectangle), false, false);

            using (var bitmap = Paint(context))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 160).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 120).ToArgb());
            }
        }

        [Fact]
        public void PainterFromTheLoadedFactoryDrawsAnObjectIntoABitmap()
        {
            // As the data model does: the factory is found by name in Melnotro.Sch.Painter.dll.
            var factory = (ISCHPainterFactory)System.Activator.CreateInstance(System.Type.GetType("Melnotro.Sch.Painter.PainterFactory, Melnotro.Sch.Painter", true));
            var painter = (Melnotro.Sch.Painter.SchPainter)factory.CreatePainter(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
            var context = Prepare(painter.Context);
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000);
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });

            painter.Export_ToScreen_Show(rectangle, TDrawQuality.eDefaultDraw, false, false, false);

            using (var bitmap = Paint(context))
            {
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 190).ToArgb());
            }
        }

        [Fact]
        public void CollapsedCompileMaskDrawsOnlyItsButtonCorner()
        {
            var context = NewContext();
            var mask = NewObject<ICompileMask>(TObjectId.eCompileMask, "M1", 0xFF0000);
            HostObject.Answer(mask, "GetState_Collapsed", true);
            HostObject.Answer(mask, "GetState_Location", new TLocation { X = 300000, Y = 1700000 });
            HostObject.Answer(mask, "GetState_Corner", new TLocation { X = 1700000, Y = 300000 });

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, mask), false, false);

            using (var bitmap = Paint(context, true))
            {
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(30, 80).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(30, 150).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
            }
        }

        [Fact]
        public void ComponentDrawsThePrimitivesOfItsCurrentPart()
        {
            var context = NewContext();
            var rectangle = NewObject<IRectangle>(TObjectId.eRectangle, "R1", 0xFF0000, typeof(ISch_BasicContainer));
            HostObject.Answer(rectangle, "GetState_Location", new TLocation { X = 300000, Y = 1200000 });
            HostObject.Answer(rectangle, "GetState_Corner", new TLocation { X = 1700000, Y = 400000 });
            var iterator = HostObject.Create<ISch_Iterator>();
            var filters = new System.Collections.Generic.List<string>();
            HostObject.Answer(iterator, "AddFilter_CurrentPartPrimitives", args => { filters.Add("CurrentPart"); return null; });
            HostObject.Answer(iterator, "FirstSchObject", rectangle);
            HostObject.Answer(iterator, "NextSchObject", (object)null);
            var component = NewObject<IGraphicalObject>(TObjectId.eSchComponent, "C1", 0, typeof(ISchComponent), typeof(ISch_BasicContainer));
            HostObject.Answer(component, "SchIterator_Create", iterator);

            DrawGraphObjectBase.Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, component), false, false);

            Assert.Equal(new[] { "CurrentPart" }, filters);
            using (var bitmap = Paint(context))
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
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

            var blended = ColorManager.ModifyColor(context.Settings.FilteredObjectsBlend, Color.Blue, context.DrawProperties.DocumentAreaColor);
            Assert.NotEqual(Color.Blue.ToArgb(), blended.ToArgb());
            using (var bitmap = Paint(context))
                Assert.Equal(blended.ToArgb(), bitmap.GetPixel(30, 120).ToArgb());
            Assert.Equal(0xFF0000u, rectangle.GetState_Color());
        }
    }
}
