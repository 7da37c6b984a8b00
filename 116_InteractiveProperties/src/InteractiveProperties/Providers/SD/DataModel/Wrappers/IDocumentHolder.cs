/*
 * Lets a wrapper expose the drawing document that its object belongs to.
 */
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    public interface IDocumentHolder
    {
        IDrawingDocument Document { get; }
    }
}
