/*
 * Declares a bounding box query and a generic lookup of core objects inside a compound object, by
 * id or all at once.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    internal interface IBoundingBox
    {
        Box2 BoundingBox();
    }

    public interface IComplexObject<T> where T : CoreObject
    {
        T GetObject(Layer2Id id);
        IEnumerable<T> GetObjects();
    }
}
