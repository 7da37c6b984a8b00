// Stand-in for the host's interop interface Rt_SystemDesign.IParametrizedDrawingPrimitive.
namespace Rt_SystemDesign
{
    public interface IParametrizedDrawingPrimitive : IDrawingPrimitive
    {
        IDrawingObjectParameter[] GetParameters();
        void AddParameter(string name, string value);
        void RemoveParameter(string parameterName);
        ILinkedPropertySource GetDesignator();
    }
}
