/*
 * Built-in polygon backed by polygon data and exposed through a typed SchData view. It takes part
 * in visitor dispatch and can snap each of its vertices to a grid.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using SCHInterfaces;
using System;

namespace Melnotro.Sch.Core.Design
{
    // built-in polygon object in schematic
    public class Polygon : SchematicDataObject
    {
        public new ISchDataPolygon SchData
        {
            get { return base.SchData as ISchDataPolygon; }
        }

        public Polygon(Layer2Id id)
            : base(id)
        {
        }

        public Polygon(Polygon polygon)
            : base(polygon)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Vertices are indexed from 1 to the count, inclusive. Each vertex is snapped on its own,
        /// with the single-location hot spot array reset on every pass, so different vertices can
        /// move by different offsets. UpdateLocation runs once after all vertices have been set.
        /// </summary>
        public override void AlignToGrid(int gridSize)
        {
            // Both zero and negative grid sizes throw.
            if (gridSize <= 0)
            {
                throw new ArgumentException("Negative grid size");
            }

            var primitive = this.GetObjectCopy() as IPolygon;

            var hotSpots = HotSpotArrayFactory.Instance.CreateHotSpotArray();

            int n = primitive.GetState_VerticesCount();
            for (int i = 1; i <= n; i++)
            {
                var p = primitive.GetState_Vertex(i);

                hotSpots.Reset();
                hotSpots.AddSingleLocation(p);
                var offset = HotSpotUtils.GetOffset_ForBestGrid(hotSpots, false, 0, true, gridSize);

                p.X += offset.X;
                p.Y += offset.Y;
                primitive.SetState_Vertex(i, p);
            }

            UpdateLocation();
        }
    }
}
