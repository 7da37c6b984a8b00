/*
 * Checks the Teigha entity wrappers and the constant converters used by the DXF exporter and
 * importer. WrapTypedEntity picks a wrapper interface from the entity's class. Region, block and
 * hatch wrappers then turn their geometry into chains, counts and vertex lists. The converter
 * tests map file type codes, colour indices and attachment points to Teigha values.
 */
using System;
using System.Linq;
using Melnotro.Dxf.EntityWrappers;
using Melnotro.Dxf.Tools;
using RT_ExpImpDxf;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Exporters.Tests
{
    public class DxfWrapperTests
    {
        /// <summary>
        /// All test lines lie on the "Outline" layer at z = 0.
        /// </summary>
        private static Line Line(double x1, double y1, double x2, double y2) =>
            new Line { StartPoint = new Point3d(x1, y1, 0), EndPoint = new Point3d(x2, y2, 0), Layer = "Outline" };

        [Fact]
        public void EntitiesAreWrappedByTheirDrawingClass()
        {
            var line = (IAcadLine)EntityWrapper.WrapTypedEntity(Line(1, 2, 3, 4));
            Assert.Equal("AcDbLine", line.GetEntityName());
            Assert.Equal("Outline", line.GetLayer());
            Assert.Equal(3, line.GetEndPointX());

            var block = new BlockTableRecord { Name = "*D1" };
            // The dimension's block name is read from the block record that its DimBlockId refers
            // to.
            var dimension = EntityWrapper.WrapTypedEntity(new Dimension { DimBlockId = block.ObjectId });
            Assert.Equal("*D1", ((IAcadDimension)dimension).GetBlockName());

            // An entity with no specific wrapper gets exactly the base wrapper type, not a
            // subclass.
            var other = EntityWrapper.WrapTypedEntity(new Vertex2d());
            Assert.Equal(typeof(BaseEntityWrapper), other.GetType());
        }

        [Fact]
        public void RegionExplodesIntoAChainOfItsBoundary()
        {
            var region = new Region { Area = 1 };
            // The edges are stored out of order, and the second line runs backwards. Explode still
            // returns them as a connected chain of line, arc and line.
            region.Boundary.Add(Line(0, 0, 1, 0));
            region.Boundary.Add(Line(1, 1, 0, 0));
            region.Boundary.Add(new Arc { Center = new Point3d(1, 0.5, 0), Radius = 0.5, StartAngle = -Math.PI / 2, EndAngle = Math.PI / 2 });

            IAcadEntityList chain = ((IAcadRegion)EntityWrapper.WrapTypedEntity(region)).Explode();
            Assert.Equal(new[] { "AcDbLine", "AcDbArc", "AcDbLine" }, new[] { chain.Get(0), chain.Get(1), chain.Get(2) }.Select(e => e.GetEntityName()));

            // A region with no boundary and the default area explodes into an empty list.
            Assert.Equal(0, ((IAcadRegion)EntityWrapper.WrapTypedEntity(new Region())).Explode().GetCount());
        }

        [Fact]
        public void BlockCountsSplinesOfNestedBlocks()
        {
            var inner = new BlockTableRecord();
            inner.AppendEntity(new Spline());
            var outer = new BlockTableRecord();
            outer.AppendEntity(new Spline());
            outer.AppendEntity(new BlockReference { BlockTableRecord = inner.ObjectId });
            outer.AppendEntity(Line(0, 0, 1, 1));

            // Two splines are counted: one in the outer block and one inside the referenced inner
            // block. The item count covers only the outer block's three direct entities.
            var block = EntityWrapper.WrapBlock(outer);
            Assert.Equal(2, block.GetSplineCount());
            Assert.Equal(3, block.GetItemsCount());
        }

        [Fact]
        public void HatchLoopOfCurvesListsTheFirstStartAndEveryEnd()
        {
            // A loop of two curves gives three vertices. They are the first curve's start (0,0)
            // and then each curve's end, (2,0) and (0,0).
            var hatch = new Hatch();
            var loop = new HatchLoop();
            loop.Curves.Add(new Curve2d { StartPoint = new Point2d(0, 0), EndPoint = new Point2d(2, 0) });
            loop.Curves.Add(new Curve2d { StartPoint = new Point2d(2, 0), EndPoint = new Point2d(0, 0) });
            hatch.Loops.Add(loop);

            IBulgeVertexList vertices = ((IAcadHatch)EntityWrapper.WrapTypedEntity(hatch)).GetLoop(0);
            Assert.Equal(3, vertices.GetCount());
            Assert.Equal(2, vertices.GetX(1));
        }

        [Theory]
        [InlineData(16777213, DwgVersion.AC1009, SaveFormat.Dwg)]
        [InlineData(25, DwgVersion.AC1800, SaveFormat.Dxf)]
        [InlineData(61, DwgVersion.AC1027, SaveFormat.Dxf)]
        [InlineData(316, DwgVersion.AC1032, SaveFormat.Dwg)]
        public void FileTypeCodeGivesVersionAndFormat(long fileType, DwgVersion version, SaveFormat format)
        {
            Assert.Equal(version, ConstToEnumConverter.ToDwgVersion(fileType));
            Assert.Equal(format, ConstToEnumConverter.ToSaveFormat(fileType));
        }

        [Fact]
        public void EntityColourOutsideTheIndexRangeIsByBlock()
        {
            // Index 32766 still gives an explicit colour. 32767 and 0 fall back to ByBlock.
            Assert.Equal(ColorMethod.ByColor, ConstToEnumConverter.ToEntityColor(32766).ColorMethod);
            Assert.Equal(ColorMethod.ByBlock, ConstToEnumConverter.ToEntityColor(32767).ColorMethod);
            Assert.Equal(ColorMethod.ByBlock, ConstToEnumConverter.ToEntityColor(0).ColorMethod);
            Assert.Equal(5u, ConstToEnumConverter.AttachmentPointToTeigha(AttachmentPoint.MiddleCenter));
        }
    }
}
