/*
 * Declares access to an object's field objects, all at once or by id.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public interface IFieldObjectsContainer
    {
        IEnumerable<ICanvasObject> GetFieldObjects();
        ICanvasObject GetFieldObject(Layer2Id id);
    }
}
