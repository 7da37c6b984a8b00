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
            var context = new SchPainterContext
            {
                Preferences = HostObject.Create<IPreferences>(),
                WireManager = HostObject.Create<IWirerManager>(),
            };
            context.Init(HostObject.Create<IHotSpotArrayFactory>(), HostObject.Create<ISch_FontManager>());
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

        private static Bitmap Paint(SchPainterContext context)
        {
            var bitmap = new Bitmap(200, 200);
            using (var image = Graphics.FromImage(bitmap))
            {
                image.Clear(Color.White);
                var dc = image.GetHdc();
                using (var graphics = new SchGdiGraphics(dc))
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
