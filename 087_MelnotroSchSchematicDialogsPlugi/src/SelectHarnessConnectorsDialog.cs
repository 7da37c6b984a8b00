/*
 * Implements ISelectHarnessConnectorsDialog by passing each call to one
 * SelectHarnessConnectorsDialogRunner built from the Autofac container. Run and GetConnectorIds
 * therefore share that runner's state, and the ids come from the last Run.
 */
using Melnotro.Sch.SchematicDialogs.UI;

using Autofac;

using SCHInterfaces;

namespace Melnotro.Sch.SchematicDialogs.Plugin
{
    public class SelectHarnessConnectorsDialog : ISelectHarnessConnectorsDialog
    {
        private readonly SelectHarnessConnectorsDialogRunner runner;

        public SelectHarnessConnectorsDialog(IContainer container)
        {
            runner = new SelectHarnessConnectorsDialogRunner(container);
        }

        public bool Run(ISchHarnessLayoutConnectionPoint connectionPoint) => runner.Run(connectionPoint);

        public string GetConnectorIds() => runner.GetConnectorIds();
    }
}
