/*
 * Builds the dependency container from which the dialogs resolve their view models.
 */
using Melnotro.Sch.SchematicDialogs.UI.ViewModels.AlternatePinFunctions;

using Autofac;

namespace Melnotro.Sch.SchematicDialogs.Plugin
{
    public static class IoCProvider
    {
        public static IContainer Init()
        {
            var builder = new ContainerBuilder();

            // SingleInstance makes every resolve from this container return one shared view model,
            // while the harness connectors view model below is created anew for each resolve.
            builder.RegisterType<AlternatePinFunctionsViewModel>().SingleInstance();
            builder.RegisterType<Melnotro.Sch.SchematicDialogs.UI.ViewModels.SelectHarnessConnectors.SelectHarnessConnectorsViewModel>();

            return builder.Build();
        }
    }
}
