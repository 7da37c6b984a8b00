/*
 * Declares a connection item's name lookup and its read-only location.
 */
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public interface IConnectionItem
    {
        string GetName();
        Point Location { get; }
    }
}
