using System.Collections.Generic;
using SimModel.DataModels.ImplementationsData;

namespace SimModel.Models.Editors
{
    /// <summary>
    /// The model being edited: its kind, SPICE prefix, pins, parameters, port map and netlist
    /// template.
    /// </summary>
    public interface ISimImplementationEditor
    {
        string ModelKind { get; }
        string ModelSubKind { get; }
        string SpicePrefix { get; }
        string ModelTypeName { get; }
        int ModelLevel { get; }
        int SpiceType { get; }
        string NetlistTemplate { get; }
        List<string> PinNames { get; }
        PortMapping PortMapping { get; }
        Dictionary<string, ParameterData> Parameters { get; }
        Dictionary<string, ParameterData> ElementParameters { get; }
        Dictionary<string, ParameterData> ModelParameters { get; }
    }
}
