/*
 * Declares getting and replacing an object's ISchDataGraphicalObject.
 */
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Core.Design
{
    public interface IHasSchData
    {
        ISchDataGraphicalObject GetSchData();
        void SetSchData(ISchDataGraphicalObject schData);
    }
}
