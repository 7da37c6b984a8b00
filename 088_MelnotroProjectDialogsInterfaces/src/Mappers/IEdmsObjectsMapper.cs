using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces.Mappers
{
    /// <summary>
    /// Turns the dialogs' projects and parameters into the host's objects.
    /// </summary>
    public interface IEdmsObjectsMapper
    {
        Rt_EDMS.IEDMS_ManagedProject ToEdms(Project project);

        RT_CommonInterfaces.IInterfaces ToEdms(ManagedProjectParameter[] parameters);

        RT_CommonInterfaces.IInterfaces ToEdms(Melnotro.Sdk.DxpAppServer.ProjectsProxy.PJS_PROJECTPARAMETER[] parameters);
    }
}
