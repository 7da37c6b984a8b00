namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Tells, for one document kind, whether the new workflow can show a host object.
    /// </summary>
    public interface IExternalObjectSupportInfo
    {
        ExternalObjectSupportInfo GetExternalObjectSupportInfo(object externalObject);
    }
}
