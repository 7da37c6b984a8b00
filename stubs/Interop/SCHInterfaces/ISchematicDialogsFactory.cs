// Stand-in for the host's interop interface SCHInterfaces.ISchematicDialogsFactory.
namespace SCHInterfaces
{
    public interface ISchematicDialogsFactory
    {
        IAlternatePinFunctionsDialog CreateAlternatePinFunctionsDialog();
        ISelectHarnessConnectorsDialog CreateSelectHarnessConnectorsDialog();
    }
}
