/*
 * Registers the variant manager's services, repository, document and view models into an Autofac
 * ContainerBuilder; any other builder object is ignored. Most services are singletons per
 * container, while view models and the import and export helpers are created anew on each resolve.
 * The messenger instance is shared, so the repository decorator and anyone resolving IMessenger
 * use the same object.
 */
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.DataModel;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.IppIntegration;
using Melnotro.VariantManager.Repositories;
using Melnotro.VariantManager.UI.ViewModels;
using Melnotro.VariantManager.UI.ViewModels.Groups;
using Melnotro.VariantManager.UI.ViewModels.Variants;
using Autofac;
using Infrastructure.Messaging.Implementation;
using RT_ClientServerInterface;
using Infrastructure.Messaging.Interfaces;
using DXP;

namespace Melnotro.VariantManager.Services
{
    internal sealed class ContainerServiceProvider : IContainerServiceProvider
    {
        public void Register(object containerBuilder)
        {
            if (!(containerBuilder is ContainerBuilder builder))
            {
                return;
            }

            var messenger = new Messenger();
            builder.RegisterInstance(messenger).As<IMessenger>().SingleInstance();

            // The UI service is created and bound to GlobalVars.Client here, before registration,
            // rather than by the container.
            var uiService = new UIService();
            uiService.Initialize(GlobalVars.Client);
            builder.RegisterInstance(uiService).As<IUIService>().SingleInstance();
            builder.RegisterType<IPPIntegrationService>().As<IIntegrationService>().SingleInstance();
            builder.RegisterType<AnalyticsMonitor>().As<IAnalyticsMonitor>().SingleInstance();
            builder.RegisterType<SettingsService>().As<ISettingsService>().SingleInstance();
            builder.RegisterType<CommandProxyManager>().As<ICommandProxyManager>().SingleInstance();

            builder.RegisterType<VariantManagerRepository>().Named<IVariantManagerRepository>("repository").SingleInstance();
            // The concrete repository is registered only under the key "repository". The decorator
            // wraps it, so resolving IVariantManagerRepository without a key yields the
            // VariantManagerRepositoryModificationDecorator over that singleton.
            builder.RegisterDecorator<IVariantManagerRepository>(
                (c, inner) => new VariantManagerRepositoryModificationDecorator(inner, messenger),
                "repository");

            builder.RegisterType<VariantManagerDocument>().As<IVariantManagerDocument>().SingleInstance();
            // Both view models register as IContentViewModel, so resolving a collection returns
            // both, while a single resolve returns the last one registered.
            builder.RegisterType<GroupsViewModel>().As<IContentViewModel>();
            builder.RegisterType<VariantsViewModel>().As<IContentViewModel>();
            builder.RegisterType<MainViewModel>().As<IMainViewModel>();
            builder.RegisterType<VariantsExporter>().As<IVariantsExporter>();
            builder.RegisterType<VariantsImporter>().As<IVariantsImporter>();
        }
    }
}
