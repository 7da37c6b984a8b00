/*
 * Name/value parameter of a managed project with its ProjectParameterSource and an object GUID;
 * arrays of these appear on Project, ClonedManagedProject and
 * IProjectsProvider.GetProjectParameters.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;
using System.Diagnostics;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    /// <summary>
    /// The debugger shows each one as [source] name=value, without quotes around name and value.
    /// </summary>
    [DebuggerDisplay("[{ParameterSource}] {ParameterName,nq}={ParameterValue,nq}")]
    public class ManagedProjectParameter
    {
        public string ObjectGuid { get; set; }

        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }

        public ProjectParameterSource ParameterSource { get; set; }
    }
}
