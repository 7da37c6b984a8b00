// Stand-in for the host's interop interface SCHInterfaces.IImplementation.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface IImplementation
    {
        ISchParameter AddParameter(TParameterType type, string name, string value);
        void RemoveParameter(ISchParameter parameter);
        ISchParameter GetState_ParameterByName(string name);
        string GetState_MapAsString();
        void SetState_MapAsString(string value);
        string GetState_ModelName();
    }
}
