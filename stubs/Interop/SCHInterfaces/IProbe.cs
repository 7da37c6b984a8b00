// Stand-in for the host's interop interface SCHInterfaces.IProbe.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface IProbe : IParameterSet, IGraphicalObject
    {
        bool IsSimulationProbe();
        uint GetState_Color();
        void SetState_Color(uint value);
        ISchParameter GetState_ProbeName();
        ISchParameter GetState_ProbeCustomName();
        ISchParameter GetState_ValueDisplay();
        ISchParameter GetState_ParameterByName(string name);
        ISchDocument GetDocument();
        void SetState_Dimmed(bool value);
        ISchParameter AddParameter(TParameterType type, string name, string value);
        void RemoveParameter(ISchParameter parameter);
    }
}
