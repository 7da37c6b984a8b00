/*
 * Keeps two spatial indexes over the document area, one for point entries and one for line
 * sections, each entry tagged with an owning object id and sub-ids. Queries take candidates from
 * the matching index, refine them with geometric tests that honour ProximityDelta, turn ids into
 * objects through a caller-supplied provider, and drop repeats. Add and Remove calls must pass
 * matching values, because removal rebuilds the entry and matches it by equality. Subclasses
 * supply DoesSectionContainPointObject, which runs only when ProximityDelta is non-zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
    using Layer2Id = Design.Layer2Id;
    using IdentifiableObject = Design.IdentifiableObject;

    /// <summary>
    /// Storage surface objects, e.g. objects which exist on graphics surface, e.g sections and points.
    /// Such data structure is used by automatic junction placement (intersections finding) and by wire dragging.
    /// The points and sections are divided by QuadTrees.
    /// </summary>
    public abstract class SurfaceObjects
    {
        /// <summary>
        /// One object can own many entries here, told apart by point and sub-id.
        /// </summary>
        private readonly QuadTree<SurfacePoint> pointObjects;

        private readonly QuadTree<SurfaceSection> sections;

        /// <summary>
        /// Tolerance in document units. It widens query areas and loosens the on-section tests;
        /// zero means exact matching.
        /// </summary>
        protected int ProximityDelta { get; private set; }

        /// <summary>
        /// Both trees span 0..documentSize on each axis.
        /// </summary>
        protected SurfaceObjects(int documentSizeX, int documentSizeY)
        {
            this.pointObjects = new QuadTree<SurfacePoint>(0, 0, documentSizeX, documentSizeY);
            this.sections = new QuadTree<SurfaceSection>(0, 0, documentSizeX, documentSizeY);
        }

        public void Clear()
        {
            // Clearing discards every entry in both indexes and leaves fresh empty quadrants under
            // each root.
            this.pointObjects.Clear();
            this.sections.Clear();
        }

        public List<Layer2Id> GetObjects(Point location)
        {
            var res = new List<Layer2Id>();

            // With a tolerance, the query uses location.Extend(ProximityDelta) instead of the bare
            // point, so entries near the location also match.
            var list = this.ProximityDelta != 0
                           ? this.pointObjects.CollidesWith(location.Extend(this.ProximityDelta))
                           : this.pointObjects.CollidesWith(location);
            res.Capacity = list.Count;
            foreach (var p in list)
            {
                var id = p.ObjId;
                // An object with several points near the location is listed once, at the position
                // of its first hit.
                if (!res.Contains(id))
                {
                    res.Add(id);
                }
            }

            return res;
        }

        /// <summary>
        /// Each id is resolved through dataProvider; results that are null or not of type T are
        /// skipped.
        /// </summary>
        public List<T> GetObjects<T>(Point location, Func<Layer2Id, object> dataProvider)
        {
            var res = new List<T>();

            var list = this.GetObjects(location);
            res.Capacity = list.Count;
            foreach (var p in list)
            {
                if (dataProvider(p) is T data)
                {
                    res.Add(data);
                }
            }

            return res;
        }

        /// <summary>
        /// Drops the location and sub-id from GetObjectsWithLocation, so one object can appear more
        /// than once if it was found at distinct locations.
        /// </summary>
        public IEnumerable<T> GetObjects<T>(ISection section, Func<Layer2Id, IdentifiableObject> dataProvider, bool ignoreEndpoints = false)
            where T : IdentifiableObject
        {
            foreach (var item in this.GetObjectsWithLocation<T>(section, dataProvider, ignoreEndpoints))
            {
                yield return item.Item1;
            }
        }

        /// <summary>
        /// True when the location is within ProximityDelta of either endpoint, as judged by
        /// AreConnected.
        /// </summary>
        private bool IsSectionEndpoint(ISection section, Point location)
        {
            return Extensions.GeometryExtensions.AreConnected(section.GetPoint1(), location, this.ProximityDelta) || Extensions.GeometryExtensions.AreConnected(section.GetPoint2(), location, this.ProximityDelta);
        }

        /// <summary>
        /// Lists point entries lying on the section. Candidates come from the section's bounding
        /// box widened by ProximityDelta, and section.Contains applies the exact test. Endpoints
        /// are optionally dropped, the id is resolved to T, and with a tolerance the subclass check
        /// may reject the object or supply a refined location. Each (object, location) pair is
        /// yielded once, and enumeration is lazy, so the index is queried only when iteration
        /// starts.
        /// </summary>
        public IEnumerable<(T, Point, Layer2Id)> GetObjectsWithLocation<T>(
            ISection section, Func<Layer2Id, IdentifiableObject> dataProvider, bool ignoreEndpoints = false)
            where T : IdentifiableObject
        {
            Dictionary<Layer2Id, List<Point>> returnedObjectsIdsLocations = null;

            // new Box2 orders the endpoints into min and max, so the section's direction does not
            // matter; Extend(0) returns the same box.
            var list = this.pointObjects.CollidesWith(new Box2(
                section.GetPoint1(), section.GetPoint2()).Extend(this.ProximityDelta));

            foreach (var p in list)
            {
                var pLocation = p.Point;

                if (!section.Contains(pLocation, this.ProximityDelta))
                {
                    continue;
                }

                if (ignoreEndpoints && this.IsSectionEndpoint(section, pLocation))
                {
                    continue;
                }

                Point? objectLocation = null;

                var objectId = p.ObjId;
                var returnedObject = dataProvider(objectId) as T;
                if (returnedObject == null)
                {
                    continue;
                }

                // The subclass check runs only with a tolerance; it may set objectLocation, which
                // then replaces the indexed point for dedup and in the yielded tuple.
                if (this.ProximityDelta != 0 && !this.DoesSectionContainPointObject(
                    section, returnedObject, p.SubObjId, ref objectLocation))
                {
                    continue;
                }

                // returns unique unique combintion of ObjId and ObjLocation
                var location = objectLocation ?? pLocation;
                // The dictionary is created only on the first match.
                if (returnedObjectsIdsLocations == null)
                {
                    returnedObjectsIdsLocations =
                        new Dictionary<Layer2Id, List<Point>>();
                }

                // Dedup ignores sub-ids. Example: two entries of id A at (10,0) with different
                // sub-ids yield once, while A at (20,0) yields again.
                if (returnedObjectsIdsLocations.TryGetValue(objectId, out List<Point> returnedLocations))
                {
                    if (returnedLocations.Contains(location))
                    {
                        continue; // it's a point that we already have returned from the iterator
                    }
                }
                else
                {
                    returnedObjectsIdsLocations.Add(objectId, returnedLocations = new List<Point>());
                }

                returnedLocations.Add(location);

                yield return (returnedObject, location, p.SubObjId);
            }
        }

        /// <summary>
        /// Finds sections passing through the location. Candidates come from the section index, and
        /// IsPointBetweenTwoOthers with ProximityDelta does the exact test. Endpoints are
        /// optionally skipped, and each object id is yielded once, with the sub-ids of its first
        /// matching section.
        /// </summary>
        public IEnumerable<(T object_, Layer2Id objectSubId1, Layer2Id objectSubId2)> GetSections<T>(Point location, Func<Layer2Id, IdentifiableObject> dataProvider, bool ignoreEndpoints = false)
            where T : IdentifiableObject
        {
            List<Layer2Id> returnedSectionsIds = null; // prevention of repeated returning of the same object

            var list = this.ProximityDelta != 0
                           ? this.sections.CollidesWith(location.Extend(this.ProximityDelta))
                           : this.sections.CollidesWith(location);

            foreach (var p in list)
            {
                if (!MathematicalOperations.IsPointBetweenTwoOthers(location, p.P1, p.P2, this.ProximityDelta))
                {
                    continue;
                }

                if (ignoreEndpoints && this.IsSectionEndpoint(p, location))
                {
                    continue;
                }

                var objectId = p.ObjId;
                // Ids the provider cannot turn into T are skipped before dedup, so they are never
                // recorded as returned.
                if ((dataProvider(objectId) as T) is { } returnedObject)
                {
                    if (returnedSectionsIds == null)
                    {
                        returnedSectionsIds = new List<Layer2Id>();
                    }

                    if (returnedSectionsIds.Contains(objectId))
                    {
                        continue;
                    }

                    returnedSectionsIds.Add(objectId);
                    yield return (returnedObject, p.SubObj1Id, p.SubObj2Id);
                }
            }
        }

        public void AddPoint(Point point, Layer2Id objectId)
        {
            // Points added without a sub-id get Layer2Id.Empty; the short RemovePoint overload
            // uses the same value, so the two match.
            this.AddPoint(point, objectId, Layer2Id.Empty);
        }

        public void AddPoint(Point point, Layer2Id objectId, Layer2Id subObjectId)
        {
            this.pointObjects.Add(new SurfacePoint(objectId, point, subObjectId));
        }

        public void RemovePoint(Point point, Layer2Id objectId)
        {
            this.RemovePoint(point, objectId, Layer2Id.Empty);
        }

        public void RemovePoint(Point point, Layer2Id objectId, Layer2Id subObjectId)
        {
            // Removal builds an equal SurfacePoint, so a differing point or sub-id leaves the
            // stored entry in place.
            this.pointObjects.Remove(new SurfacePoint(objectId, point, subObjectId));
        }

        public void AddSection(
            Point p1,
            Point p2,
            Layer2Id objectId,
            Layer2Id subObject1Id,
            Layer2Id subObject2Id)
        {
            this.sections.Add(new SurfaceSection(objectId, p1, p2, subObject1Id, subObject2Id));
        }

        public void RemoveSection(
            Point p1,
            Point p2,
            Layer2Id objectId,
            Layer2Id subObject1Id,
            Layer2Id subObject2Id)
        {
            // Section equality ignores sub-ids but compares endpoints in the given order, so
            // reversed endpoints remove nothing.
            this.sections.Remove(new SurfaceSection(objectId, p1, p2, subObject1Id, subObject2Id));
        }

        public void SetProximityDelta(int proximityDelta)
        {
            // Applies to queries made afterwards; indexed entries keep their exact geometry.
            this.ProximityDelta = proximityDelta;
        }

        public void Dump()
        {
            // Writes both tree dumps to fixed file paths, overwriting any existing content.
            System.IO.File.WriteAllText(@"d:\!point_quad.txt", this.pointObjects.Dump());
            System.IO.File.WriteAllText(@"d:\!sections_quad.txt", this.sections.Dump());
        }

        /// <summary>
        /// Called for each candidate only when ProximityDelta is non-zero. Returning false drops
        /// the object, and setting pointObjectLocation changes the location used for dedup and
        /// yielded.
        /// </summary>
        protected abstract bool DoesSectionContainPointObject(
            ISection section,
            object pointObject,
            Layer2Id pointSubObjectId,
            ref Point? pointObjectLocation);
    }
}
