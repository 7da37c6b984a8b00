/*
 * Tests spatial lookup and change tracking in the schematic layer. It covers a QuadTree of surface
 * points, a SurfaceObjects subclass holding points and sections in a 1,000,000-square area, the
 * pin bounding-rectangle calculator, and the ProcessAction that collects added and updated
 * objects.
 */
using System.Linq;
using Interop;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Utils;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
using Xunit;

namespace Sch.Tests
{
    public class Layer2BaseTests
    {
        private sealed class Surface : SurfaceObjects
        {
            public Surface() : base(1000000, 1000000)
            {
            }

            /// <summary>
            /// Every point object counts as lying in every section, so this check never drops a
            /// section in the tests below.
            /// </summary>
            protected override bool DoesSectionContainPointObject(ISection section, object pointObject, Layer2Id pointSubObjectId, ref Point? pointObjectLocation) => true;
        }

        /// <summary>
        /// Minimal identifiable object that the GetSections resolver can return for the "wire" id.
        /// </summary>
        private sealed class Wire : IdentifiableObject
        {
            public Wire(Layer2Id id) : base(id)
            {
            }
        }

        [Fact]
        public void QuadTreeFindsPointsAtALocationAndInABoxAfterItSplits()
        {
            var tree = new QuadTree<SurfacePoint>(0, 0, 1000, 1000);
            var ids = Enumerable.Range(0, 40).Select(i => new Layer2Id("p" + i)).ToArray();
            // Points lie on the diagonal at (i*20, i*20), from (0,0) to (780,780); forty of them
            // make the tree split.
            for (int i = 0; i < ids.Length; i++)
                tree.Add(new SurfacePoint(ids[i], new Point(i * 20, i * 20), Layer2Id.Empty));

            Assert.False(tree.IsLeaf());
            Assert.Equal(new[] { ids[5] }, tree.CollidesWith(new Point(100, 100)).Select(p => p.ObjId));
            // (100,120) is off the diagonal, so no point matches.
            Assert.Empty(tree.CollidesWith(new Point(100, 120)));
            // The box 200..300 holds i = 10 to 15, six points, with both ends included. They are
            // sorted by the number after "p" because the tree returns them in no fixed order.
            Assert.Equal(ids.Skip(10).Take(6), tree.CollidesWith(new Box2(200, 200, 300, 300)).Select(p => p.ObjId).OrderBy(id => int.Parse(id.ToString().Substring(1))));

            // A new SurfacePoint with the same id, location and sub-id removes the stored one.
            tree.Remove(new SurfacePoint(ids[5], new Point(100, 100), Layer2Id.Empty));
            Assert.Empty(tree.CollidesWith(new Point(100, 100)));
        }

        [Fact]
        public void RemovingOnePointOfAnObjectKeepsItsOtherPoints()
        {
            var surface = new Surface();
            var id = new Layer2Id("wire");
            surface.AddPoint(new Point(100, 100), id, new Layer2Id("j1"));
            surface.AddPoint(new Point(200, 200), id, new Layer2Id("j2"));

            // The sub-id picks which point of the object goes, so j1 at (100,100) stays.
            surface.RemovePoint(new Point(200, 200), id, new Layer2Id("j2"));

            Assert.Equal(new[] { id }, surface.GetObjects(new Point(100, 100)));
            Assert.Empty(surface.GetObjects(new Point(200, 200)));
        }

        [Fact]
        public void SectionsAreFoundOnTheSegmentNotJustInItsBox()
        {
            var surface = new Surface();
            var id = new Layer2Id("wire");
            var wire = new Wire(id);
            surface.AddSection(new Point(0, 0), new Point(1000, 1000), id, Layer2Id.Empty, Layer2Id.Empty);

            Assert.Single(surface.GetSections<Wire>(new Point(500, 500), o => o == id ? wire : null));
            // (700,300) lies inside the segment's bounding box but off the line, so a match needs
            // the segment itself, not its box.
            Assert.Empty(surface.GetSections<Wire>(new Point(700, 300), o => o == id ? wire : null));
            // (500,540) is 40 above the line, about 28 units away at right angles, and is not
            // found with the default proximity delta.
            Assert.Empty(surface.GetSections<Wire>(new Point(500, 540), o => o == id ? wire : null));

            surface.SetProximityDelta(50);
            // With a delta of 50 the same point is close enough.
            Assert.Single(surface.GetSections<Wire>(new Point(500, 540), o => o == id ? wire : null));
            // (0,0) is the segment's start, which ignoreEndpoints leaves out.
            Assert.Empty(surface.GetSections<Wire>(new Point(0, 0), o => o == id ? wire : null, ignoreEndpoints: true));
        }

        [Fact]
        public void PinBoundingRectangleFollowsItsOrientationAndIsInflated()
        {
            var pin = HostObject.Create<ISchDataPin>();
            HostObject.Answer(pin, "GetLocation", new TLocation { X = 1000000, Y = 2000000 });
            HostObject.Answer(pin, "GetPinLength", 300000);
            HostObject.Answer(pin, "GetOrientation", TRotationBy90.eRotate90);

            // Worked numbers: turned 90 degrees, the pin runs up from y 2,000,000 to 2,300,000.
            // The rectangle then grows by 200,000 on each side, giving x 800,000..1,200,000 and y
            // 1,800,000..2,500,000.
            TRect rect = BoundingRectangleCalculator.Calculate(pin);

            Assert.Equal(800000, rect.Left);
            Assert.Equal(1200000, rect.Right);
            Assert.Equal(1800000, rect.Bottom);
            Assert.Equal(2500000, rect.Top);
        }

        [Fact]
        public void ProcessActionListsAnObjectOnceAndKeepsTheContext()
        {
            var first = HostObject.Create<ISchDataObject>();
            var second = HostObject.Create<ISchDataObject>();
            // Host objects compare by identity.
            foreach (var host in new[] { first, second })
            {
                // Reference equality and distinct hash codes let the action's collections tell the
                // two host objects apart.
                HostObject.Answer(host, "Equals", a => ReferenceEquals(a[0], host));
                HostObject.Answer(host, "GetHashCode", host == first ? 1 : 2);
            }
            var action = new ProcessAction(@"C:\P\a.PrjPcb", @"C:\P\s.SchDoc");

            action.AddObject(first);
            action.UpdateObject(first);
            action.UpdateObject(second);
            action.ExcludeObjectFromUpdate(second);

            // An object added and then updated is listed once, under Added; one updated and then
            // excluded leaves Updated empty.
            Assert.Equal(new[] { first }, action.Added);
            Assert.Empty(action.Updated);
            // The same paths in other letter case give null, so the context comparison ignores
            // case; a new sheet path gives a non-null result.
            Assert.Null(action.SetContext(@"c:\p\A.prjpcb", @"c:\p\S.schdoc"));
            Assert.NotNull(action.SetContext(@"C:\P\a.PrjPcb", @"C:\P\t.SchDoc"));
            Assert.True(ProcessAction.Empty.IsEmpty());
        }
    }
}
