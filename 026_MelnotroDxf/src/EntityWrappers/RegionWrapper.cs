/*
 * Explodes a region into its boundary curves, wraps each one, and tries to return them as a
 * connected chain. Exploded entities are stored in ChildEntities so the base Dispose frees them
 * together with the region. Sorting only handles lines and arcs; any other shape, a repeated start
 * point or a broken chain leaves the exploded order unchanged.
 */
using RT_ExpImpDxf;
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxf.Tools;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Melnotro.Dxf.EntityWrappers
{
    public class RegionWrapper : BaseEntityWrapper, IAcadRegion
    {
        readonly Region original;

        public RegionWrapper(Region original) : base(original) => this.original = original;

        IAcadEntityList IAcadRegion.Explode()
        {
            var list = new List<IAcadEntity>();
            Entity entity;
            using (var collection = new DBObjectCollection())
            {
                // A zero-area region is not exploded, so the result list is empty.
                if(original.Area!=0)
                    original.Explode(collection);
                foreach (DBObject item in collection)
                {
                    entity = item as Entity;
                    if (entity != null)
                    {
                        // Registered as a child so the base Dispose frees it; the wrapper made
                        // next holds the same entity.
                        ChildEntities.Add(entity);
                        list.Add(EntityWrapper.WrapTypedEntity(entity));
                    }
                    else
                        (item as IDisposable)?.Dispose();
                }

                return new AcadEntityList(TrySortEntities(list));
            }
        }

        /// <summary>
        /// Starting from the first entity, repeatedly appends the entity whose start point equals
        /// the current end point. For lines (0,0)-(1,0), (1,1)-(0,0) and (1,0)-(1,1), the result is
        /// first, third, second. The parameter shadows the field of the same name.
        /// </summary>
        List<IAcadEntity> TrySortEntities(List<IAcadEntity> original)
        {
            if (original.Count == 0)
                return original;

            var dictionary = new Dictionary<(double x, double y), IAcadEntity>();

            foreach (var entity in original)
            {
                // A duplicate start point makes the next entity ambiguous, so the unsorted list is
                // returned.
                if (!TryGetStartPoint(entity, out var startPoint) || dictionary.ContainsKey(startPoint))
                    return original;

                dictionary.Add(startPoint, entity);
            }

            var startEntity = original[0];
            var result = new List<IAcadEntity>() { startEntity };

            while (result.Count != original.Count)
            {
                (double x, double y) endPoint;
                // Points are compared as exact doubles, so a gap of any size breaks the chain. The
                // Contains check stops a loop that closes before every entity has been used.
                if (TryGetEndPoint(startEntity, out endPoint)
                    && dictionary.TryGetValue(endPoint, out var nextEntity)
                    && !result.Contains(nextEntity))
                {
                    result.Add(nextEntity);
                    startEntity = nextEntity;
                }
                else
                {
                    return original;
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses the accessor by the wrapper's entity name; any unmatched name returns false with
        /// (0, 0).
        /// </summary>
        private bool TryGetStartPoint(IAcadEntity entity, out (double x, double y) startPoint)
        {
            startPoint = (0, 0);

            var entityName = entity.GetEntityName();

            switch (entityName)
            { 
                case "AcDbLine":
                    var line = entity as IAcadLine;
                    startPoint = (line.GetStartPointX(), line.GetStartPointY());
                    return true;
                case "AcDbArc":
                    var arc = entity as IAcadArc;
                    startPoint = (arc.GetStartPointX(), arc.GetStartPointY());
                    return true;
            }

            return false;
        }

        private bool TryGetEndPoint(IAcadEntity entity, out (double x, double y) endPoint)
        {
            endPoint = (0, 0);

            var entityName = entity.GetEntityName();

            switch (entityName)
            {
                case "AcDbLine":
                    var line = entity as IAcadLine;
                    endPoint = (line.GetEndPointX(), line.GetEndPointY());
                    return true;
                case "AcDbArc":
                    var arc = entity as IAcadArc;
                    endPoint = (arc.GetEndPointX(), arc.GetEndPointY());
                    return true;
            }

            return false;
        }
    }
}
