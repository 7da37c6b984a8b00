// Stand-in for the host's interop interface SCHInterfaces.ISchPhysicalModelsOwner: a harness object that holds physical-model images.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface ISchPhysicalModelsOwner
    {
        ISch_ImageParameter UpdatePhysicalModel(ISch_ImageParameter parameter, bool isMainModel = false);
        bool RemovePhysicalModel(ISch_ImageParameter parameter);
    }
}
