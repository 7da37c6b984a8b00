/*
 * Declares looking up an object by id in both its original and its current state.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Editor
{
    public interface IDataChangeProvider
    {
        CoreObject GetObjectOriginal(Layer2Id id);
        CoreObject GetObjectCurrent(Layer2Id id);
    }
}
