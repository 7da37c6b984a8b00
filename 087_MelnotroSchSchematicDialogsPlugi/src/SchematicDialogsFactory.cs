/*
 * Creates dialog objects that all share one container, which is built once when the factory is
 * constructed.
 */
using Autofac;

using SCHInterfaces;

namespace Melnotro.Sch.SchematicDialogs.Plugin
{
    public class SchematicDialogsFactory : ISchematicDialogsFactory
    {
        private readonly IContainer container;

        public SchematicDialogsFactory()
        {
            // Each factory builds its own container, so the single-instance pin view model is
            // shared within one factory but not across factories.
            this.container = IoCProvider.Init();
        }

        public IAlternatePinFunctionsDialog CreateAlternatePinFunctionsDialog()
        {
            return new AlternatePinFunctionsDialog(this.container);
        }

        public ISelectHarnessConnectorsDialog CreateSelectHarnessConnectorsDialog()
        {
            return new SelectHarnessConnectorsDialog(this.container);
        }
    }
}
