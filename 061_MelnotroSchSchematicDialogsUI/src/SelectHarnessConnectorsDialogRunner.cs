/*
 * Shows the harness connector selection dialog over a view model resolved once from the Autofac
 * container, then reads the chosen ids back. Call Run before GetConnectorIds; later runs reuse the
 * same view model.
 */
using Autofac;

namespace Melnotro.Sch.SchematicDialogs.UI
{
    using Views.SelectHarnessConnectors;
    using ViewModels.SelectHarnessConnectors;

    public class SelectHarnessConnectorsDialogRunner
    {
        private readonly SelectHarnessConnectorsViewModel dialogViewModel;

        public SelectHarnessConnectorsDialogRunner(IContainer container)
        {
            dialogViewModel = container.Resolve<SelectHarnessConnectorsViewModel>();
        }

        /// <summary>Modal: true where the user confirmed the choice.</summary>
        public bool Run(SCHInterfaces.ISchHarnessLayoutConnectionPoint connectionPoint)
        {
            dialogViewModel.Init(connectionPoint);
            var dialog = new SelectHarnessConnectorsDialog { DataContext = dialogViewModel };
            // ShowDialog returns a nullable bool, so null counts as cancelled, the same as false.
            return dialog.ShowDialog() == true;
        }

        public string GetConnectorIds() => dialogViewModel.ConnectorIds;
    }
}
