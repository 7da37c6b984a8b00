/*
 * Tests for the schematic data objects: unique ids and their mapping to sheet handles, migration
 * of out-of-range values, cross-over ordering on wires, text frame encoding, and SVG pictures in
 * the image cache. Objects are built directly with a null owner and an object id, placed on a
 * sheet or component, and checked after the call under test.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Melnotro.Sch.DataModel;
using Interop;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.Images;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Migration;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using RT_SchDataModel;
using rt_basic;
using SCHInterfaces;
using Rt_Schematic;
using Xunit;

namespace Sch.Tests
{
    public class SchDataSheetTests
    {
        /// <summary>
        /// A generator with no mappings of its own, handed to a sheet or filled by a test.
        /// </summary>
        private class ProjectIds : UniqueIdGenerator
        {
        }

        [Fact]
        public void SheetGivesAClashingObjectANewIdFromItsGeneratorAndIteratesItsComponents()
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            sheet.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            // With the generator in place, the sheet gives an added object a new id when its id
            // clashes with one already on the sheet.
            Assert.True(sheet.TrySetUniqueIdGenerator(new ProjectIds()));

            var component = new SchDataComponent(null, TObjectId.eComponent);
            component.SetUniqueId("AAAAAAAA");
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.SetUniqueId("AAAAAAAA");
            sheet.Add(component);
            // Both objects come with id AAAAAAAA. The component, added first, keeps it, while the
            // wire added second gets a new eight-character id.
            sheet.Add(wire);

            Assert.Equal("AAAAAAAA", component.GetUniqueId());
            Assert.NotEqual("AAAAAAAA", wire.GetUniqueId());
            Assert.Equal(8, wire.GetUniqueId().Length);

            var components = new SchDataIterator(sheet);
            // The filter on eComponent keeps the wire out, so the iterator yields only the
            // component.
            components.AddObjectIdFilter(new TObjectSet(TObjectId.eComponent));
            Assert.Equal(new ISchDataObject[] { component }, components.ToArray());
        }

        [Fact]
        public void RenamingASheetMovesOnlyTheMappingsOfTheOldSheetName()
        {
            var ids = new ProjectIds();
            ids.AddOrSetUniqueIdMapping(SchDataUtils.EncodeHandle("SHEET1", "U1"), "IDONE");
            ids.AddOrSetUniqueIdMapping(SchDataUtils.EncodeHandle("OTHER", "U2"), "IDTWO");

            // The sheet name is taken from the file name in upper case without its extension.
            // Sheet1.SchDoc therefore matches the SHEET1 handle of IDONE and moves it to POWER,
            // while IDTWO's OTHER handle is left alone.
            ids.UpdateSchHandleOfSheetUniqueIdMappingIfExists("IDONE", "/p/Sheet1.SchDoc", "/p/Power.SchDoc");
            ids.UpdateSchHandleOfSheetUniqueIdMappingIfExists("IDTWO", "/p/Sheet1.SchDoc", "/p/Power.SchDoc");

            Assert.True(ids.TryGetSchHandleByUniqueIdMapping("IDONE", out string moved));
            Assert.Equal(SchDataUtils.EncodeHandle("POWER", "U1"), moved);
            Assert.True(ids.TryGetSchHandleByUniqueIdMapping("IDTWO", out string kept));
            Assert.Equal(SchDataUtils.EncodeHandle("OTHER", "U2"), kept);
        }

        [Fact]
        public void MigrationBringsOutOfRangeValuesOfNestedObjectsBackIntoRange()
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            sheet.SetDisplayUnit(TUnit.DXPMils);
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.SetLineStyle((TLineStyle)99);
            var component = new SchDataComponent(null, TObjectId.eComponent);
            var parameter = new SchDataParameter(null, TObjectId.eParameter);
            parameter.SetParamType((TParameterType)99);
            var goodParameter = new SchDataParameter(null, TObjectId.eParameter);
            goodParameter.SetParamType(TParameterType.eBooleanParameter);
            component.Add(parameter);
            component.Add(goodParameter);
            sheet.Add(wire);
            sheet.Add(component);
            // A blanket given by two opposite corners gets all four, in order round the rectangle.
            var blanket = new SchDataBlanket(null, TObjectId.eBlanket);
            blanket.GetVertices().Add(new TLocation { X = 0, Y = 0 });
            blanket.GetVertices().Add(new TLocation { X = 10, Y = 5 });
            sheet.Add(blanket);

            // Fix walks nested objects too: the parameter inside the component has its
            // out-of-range type replaced, while the valid boolean one is kept.
            SchSheetModelMigration.Fix(sheet);

            // Each value gets a fixed replacement. DXPMils becomes Mils, a line style cast from 99
            // becomes Solid with a small line shape, and a parameter type cast from 99 becomes
            // String.
            Assert.Equal(TUnit.Mils, sheet.GetDisplayUnit());
            Assert.Equal(TLineStyle.Solid, wire.GetLineStyle());
            Assert.Equal(TSize.Small, wire.GetLineShapeSize());
            Assert.Equal(TParameterType.String, parameter.GetParamType());
            Assert.Equal(TParameterType.eBooleanParameter, goodParameter.GetParamType());
            // Vertices are numbered from 1, so the range starts at 1 and runs up to the count.
            Assert.Equal(new[] { (0, 0), (10, 0), (10, 5), (0, 5) },
                Enumerable.Range(1, blanket.GetVertices().Count()).Select(i => (blanket.GetVertices().GetLocation(i).X, blanket.GetVertices().GetLocation(i).Y)));
        }

        [Fact]
        public void CrossOversAreOrderedFromTheStartOfStraightSegmentsOnly()
        {
            // Segment 1 runs right from (0,0) to (100,0) and segment 2 runs up to (100,100).
            // Segment 3 then slants to (0,50).
            var vertices = new[] { new TLocation { X = 0, Y = 0 }, new TLocation { X = 100, Y = 0 }, new TLocation { X = 100, Y = 100 }, new TLocation { X = 0, Y = 50 } };
            var crossOvers = new CrossOversArray();
            // Writes a segment's count first, then its cross-overs at positions numbered from 1.
            void Put(int segment, params (int x, int y)[] points)
            {
                crossOvers.SetState_SegmentCrossOverCount(segment, points.Length);
                for (int i = 0; i < points.Length; i++)
                {
                    crossOvers.SetState_SegmentCrossOverAt(segment, i + 1, new TLocation { X = points[i].x, Y = points[i].y });
                }
            }
            Put(1, (70, 0), (20, 0), (50, 0));
            Put(2, (100, 90), (100, 10));
            Put(3, (60, 70), (20, 60));
            var wire = HostObject.Create<IWire>();
            HostObject.Answer(wire, "GetState_CrossOversArray", crossOvers);
            HostObject.Answer(wire, "GetState_VerticesCount", vertices.Length);
            // The wire host object reports vertices by 1-based index, mapped here onto the 0-based
            // array.
            HostObject.Answer(wire, "GetState_Vertex", args => vertices[(int)args[0] - 1]);

            WireUtils.OrderCrossOverArray(wire);

            int[] Along(int segment, System.Func<TLocation, int> coordinate) => Enumerable.Range(1, crossOvers.GetState_SegmentCrossOverCount(segment))
                .Select(i => coordinate(crossOvers.GetState_SegmentCrossOverAt(segment, i))).ToArray();
            // On the straight segments, cross-overs are sorted by distance from the segment start:
            // 70, 20, 50 become 20, 50, 70, and 90, 10 become 10, 90. The slanted segment keeps
            // 60, 20 as given.
            Assert.Equal(new[] { 20, 50, 70 }, Along(1, l => l.X));
            Assert.Equal(new[] { 10, 90 }, Along(2, l => l.Y));
            Assert.Equal(new[] { 60, 20 }, Along(3, l => l.X));
        }

        [Fact]
        public void TextFrameStoresSeveralLinesAsOneEncodedLine()
        {
            var frame = new SchDataTextFrame(null, TObjectId.eTextFrame);
            frame.SetText("R1~R2\r\nC1");
            // A tilde is written as two tildes and a CR LF break as ~1. So R1~R2, a break, then C1
            // encodes to R1~~R2~1C1 and decodes back unchanged.
            Assert.Equal("R1~~R2~1C1", frame.GetEncodedText());

            var copy = new SchDataTextFrame(null, TObjectId.eTextFrame);
            copy.SetEncodedText(frame.GetEncodedText());
            Assert.Equal("R1~R2\r\nC1", copy.GetText());
        }

        [Fact]
        public void SvgPictureIsCachedDrawnAndRotatedAsAVectorPicture()
        {
            const string svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"40\" height=\"20\">" +
                               "<rect x=\"0\" y=\"0\" width=\"20\" height=\"20\" fill=\"#ff0000\"/></svg>";
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(svg));

            // The picture is looked up by the type name TSVGImage. It comes back as ImageSvg,
            // sized from the SVG's width and height, with an empty error string on success.
            var image = ImageCache.Instance.GetImage(stream, "TSVGImage", TRotationBy90.Rot0, out string error);
            Assert.Equal(string.Empty, error);
            Assert.IsType<ImageSvg>(image);
            Assert.Equal((40, 20), (image.Width, image.Height));

            using (var bitmap = new Bitmap(40, 20))
            using (var g = Graphics.FromImage(bitmap))
            {
                image.Draw(g, 0, 0, 40, 20, out error);
                Assert.Equal(string.Empty, error);
                // The red square fills the left half, so (5,10) is red. A new Bitmap starts fully
                // transparent, so the untouched right half at (35,10) has alpha 0.
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(5, 10).ToArgb());
                Assert.Equal(0, bitmap.GetPixel(35, 10).A);
            }

            // A quarter turn left puts the red left half at the bottom of a 20 x 40 picture.
            var rotated = ImageCache.Instance.GetRotatedImage(image.ImageId, TRotationBy90.Rot90, out error);
            Assert.Equal(string.Empty, error);
            // The rotated picture swaps width and height and is cached under an id of its own.
            Assert.Equal((20, 40), (rotated.Width, rotated.Height));
            Assert.NotEqual(image.ImageId, rotated.ImageId);
            using (var bitmap = new Bitmap(20, 40))
            using (var g = Graphics.FromImage(bitmap))
            {
                rotated.Draw(g, 0, 0, 20, 40, out error);
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(10, 35).ToArgb());
                Assert.Equal(0, bitmap.GetPixel(10, 5).A);
            }
        }
    }
}
