/*
 * Declares an object's own id and the id of its schematic.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public interface ITraceObject
    {
        Layer2Id Id { get; }
        Layer2Id GetSchematicId();
    }
}
