/*
 * Registers the server-side services with an Autofac container builder, mapping each concrete type
 * to one contract interface.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.Views;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Implementation.Services;
using Melnotro.OptionsPages.Service;
using Melnotro.OptionsPages.Service.Interfaces;
using Melnotro.OptionsPages.Service.Services;
using Autofac;
using RT_ClientServerInterface;
using RT_ProductFeatureInterfaces;
using AnalyticsService = Melnotro.Designer.InteractiveProperties.Server.Implementation.Services.AnalyticsService;
using ContentManagementService = Melnotro.Designer.InteractiveProperties.Server.ContentManagementService;
using HostingInteractionService = Melnotro.Designer.InteractiveProperties.Server.HostingInteractionService;
using PropertyProviderManager = Melnotro.Designer.InteractiveProperties.Server.PropertyProviderManager;
using SettingsService = Melnotro.Designer.InteractiveProperties.Server.SettingsService;
using UiService = Melnotro.Designer.InteractiveProperties.Server.UiService;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
    /// Configuration of dependency injections container
    /// </summary>
    public class ServerDependencyContainerConfigurator
    {
        /// <summary>
        /// Must run on the builder before it is built. SingleInstance makes Autofac create each
        /// service lazily on first resolve and share that one object for the container's lifetime.
        /// </summary>
        static public void Configure(ContainerBuilder builder)
        {

#region ServerDependencyContainerConfigurator
			// The using aliases above fix which namespace supplies this type and the next several
			// types where names would otherwise clash.
			builder.RegisterType<AnalyticsService>()
				.As<IAnalyticsService>()
				.SingleInstance();
			builder.RegisterType<ContentManagementService>()
				.As<IContentManagementService>()
				.SingleInstance();
			builder.RegisterType<HostingInteractionService>()
				.As<IHostingInteractionService>()
				.SingleInstance();
			builder.RegisterType<KeyboardBufferService>()
				.As<IKeyboardBufferService>()
				.SingleInstance();
			builder.RegisterType<ProjectParametersService>()
				.As<IProjectParametersService>()
				.SingleInstance();
			builder.RegisterType<PropertyProviderManager>()
				.As<IPropertyProviderManager>()
				.SingleInstance();
			// This is the settings store ViewGroupService reads and writes group states through.
			builder.RegisterType<SettingsService>()
				.As<ISettingsService>()
				.SingleInstance();
			builder.RegisterType<SystemFeaturesProxy>()
				.As<ISystemFeatures>()
				.SingleInstance();
			builder.RegisterType<UiService>()
				.As<IUiService>()
				.SingleInstance();
			// As a single instance, its in-memory cache of group states is shared by every
			// consumer, so a change saved from one panel is seen by all.
			builder.RegisterType<ViewGroupService>()
				.As<IViewGroupService>()
				.SingleInstance();
			// The external form prepares its element host through this shared service on each
			// old-workflow selection change.
			builder.RegisterType<ViewRepresentationService>()
				.As<IViewRepresentationService>()
				.SingleInstance();
			builder.RegisterType<LibraryHelperService>()
				.As<ILibraryHelperService>()
				.SingleInstance();
			builder.RegisterType<PcbFootprintService>()
				.As<IPcbFootprintService>()
				.SingleInstance();
			builder.RegisterType<PcbHelperService>()
				.As<IPcbHelperService>()
				.SingleInstance();
			builder.RegisterType<SchHelperService>()
				.As<ISchHelperService>()
				.SingleInstance();
			builder.RegisterType<VaultHelperService>()
				.As<IVaultHelperService>()
				.SingleInstance();
			builder.RegisterType<OptionsPagesFactory>()
				.As<IOptionsPageFactory>()
				.SingleInstance();
			builder.RegisterType<PrimitiveDefaultsPageService>()
				.As<IPrimitiveDefaultsOptionsPageService>()
				.SingleInstance();
			builder.RegisterType<HarnessGeneralPageService>()
				.As<IHarnessGeneralOptionsPageService>()
				.SingleInstance();
			builder.RegisterType<ExpanderStateDataProvider>()
				.As<IExpanderStateDataProvider>()
				.SingleInstance();
			// The properties factory resolves this to build the new-workflow main view when that
			// feature is available.
			builder.RegisterType<MainViewFactory>()
				.As<IMainViewFactory>()
				.SingleInstance();

#endregion ServerDependencyContainerConfigurator

        }
    }
}
