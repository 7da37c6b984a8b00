// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IParameterParser.
using System.Collections.Generic;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IParameterParser
    {
        IVcsCommandData GetVcsCommandData(string parameters);
        IVcsCommandData GetVcsAddProjectCommandData(string parameters);
        bool TryGetParameterValue(string parameters, string parameterKey, out string parameterValue);
        IDictionary<string, string> ParseUrlParameters(string parametersStr);
    }
}
