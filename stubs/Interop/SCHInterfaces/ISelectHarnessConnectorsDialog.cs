// Stand-in for the host's interop interface SCHInterfaces.ISelectHarnessConnectorsDialog.
namespace SCHInterfaces
{
    public interface ISelectHarnessConnectorsDialog
    {
        /// <summary>Lets the user pick the objects a layout connection point connects to; true where the choice was confirmed.</summary>
        bool Run(ISchHarnessLayoutConnectionPoint connectionPoint);

        /// <summary>The unique ids of the chosen objects, comma separated.</summary>
        string GetConnectorIds();
    }
}
