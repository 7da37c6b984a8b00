// Stand-in for the host's interop interface SCHInterfaces.IParametrizedGroup.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface IParametrizedGroup : IGraphicalObject
    {
        /// <summary>Adds a physical-model image parameter; parameter is null where the object holds no images.</summary>
        bool AddImageParameter(string name, string value, out ISch_Parameter parameter);
    }
}
