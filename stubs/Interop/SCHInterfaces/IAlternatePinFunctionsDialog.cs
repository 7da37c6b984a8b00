// Stand-in for the host's interop interface SCHInterfaces.IAlternatePinFunctionsDialog.
namespace SCHInterfaces
{
    public interface IAlternatePinFunctionsDialog
    {
        bool Run(ISchPin schPin);
    }
}
