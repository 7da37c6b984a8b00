/*
 * Extends the data provider with the owning project and masking checks, overloaded for junctions,
 * segments, pins, directives and any core object.
 */
namespace Melnotro.Sch.Core.Design
{
    public interface IMaskingDataProvider : IDataProvider
    {
        ProjectData GetProject();
        bool IsMasked(Junction junction);
        bool IsMasked(Segment segment);
        bool IsMasked(CoreObject coreObject);
        bool IsMasked(PinBase pinBase);
        bool IsMasked(DirectiveObject directiveObject);
    }
}
