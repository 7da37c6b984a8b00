/*
 * Runs the alternate pin functions dialog for one schematic pin, giving the shared container to a
 * new runner on each call.
 */
using Melnotro.Sch.SchematicDialogs.UI;

using Autofac;


using SCHInterfaces;

namespace Melnotro.Sch.SchematicDialogs.Plugin
{
    public class AlternatePinFunctionsDialog : IAlternatePinFunctionsDialog
    {
        private readonly IContainer container;

        public AlternatePinFunctionsDialog(IContainer container)
        {
            this.container = container;
        }

        public bool Run(ISchPin schPin)
        {
            if (schPin == null)
            {
                // A null pin returns false without creating a runner.
                return false;
            }

            return new AlternatePinFunctionsDialogRunner(this.container).Run(schPin);
        }
    }
}
