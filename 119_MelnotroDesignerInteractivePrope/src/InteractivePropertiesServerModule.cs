/*
 * COM-visible server module that sets up the interactive properties feature. Its constructor
 * registers an option, builds an Autofac container, and resolves and initializes the shared
 * services. Its commands show the properties panel or dialog, force a refresh, suspend or resume
 * the provider for the "SCH" kind, and warm up providers. Document-form notifications drive a
 * per-form initialization map that decides when active views are refreshed and when their cache is
 * dropped; document notifications go to the UI service. Options pages and external view models are
 * handed to services taken from the container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Threading;

using Autofac;
using Autofac.Core;
using Autofac.Features.ResolveAnything;
using Autofac.Integration.Mef;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts.Views;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;
using WindowsApi;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;

using Melnotro.Edp.Interfaces.Extenstions;

using DXP;

using RT_ClientServerInterface;


namespace Melnotro.Designer.InteractiveProperties.Server
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class InteractivePropertiesServerModule : ServerModule, IOptionsPageFactory, IExternalViewModelsRegistry
    {
        /// <summary>
        /// Name of the boolean option that the constructor registers, with default false, when it
        /// does not exist yet.
        /// </summary>
        private const string IsShowUniqueIdentityOptionName = "System.UI.IPP.ShowUniqueID";
        /// <summary>
        /// Evaluated on every access; it is null when there is no client, and option registration
        /// is then skipped.
        /// </summary>
        private static IInternalOptions Manager => GlobalVars.Client?.GetInternalOptions();
        /// <summary>
        /// Keyed by form id: false after a code 2 notification for that form, true once a code 0
        /// notification has refreshed its views, and removed on code 3.
        /// </summary>
        private Dictionary<int, bool> docInitialization = new Dictionary<int, bool>();

        private readonly DependencyContainer dependencyContainer;
        private readonly IKeyboardBufferService keyboardBufferService;
        private readonly IPropertyProviderManager propertyProviderManager;
        private readonly IUiService uiService;
        private readonly IViewRepresentationService viewRepresentationService;

        public InteractivePropertiesServerModule() : base("InteractiveProperties")
        {
            // The explicit comparison with false matters: a null Manager makes the left side null,
            // which skips registration instead of throwing.
            if (Manager?.OptionExists(IsShowUniqueIdentityOptionName) == false)
            {
                Manager.RegisterBoolean(InteractivePropertiesServerModule.IsShowUniqueIdentityOptionName, false,
                    "Use the property to set visibility of Unique Id");
            }

            dependencyContainer = new DependencyContainer();
            // The builder registers this same DependencyContainer as IDependencyContainer, so the
            // built container is set back on the object that resolves the services below.
            dependencyContainer.SetContainer(ConfigureDependencyContainer(dependencyContainer));

            keyboardBufferService = (IKeyboardBufferService)dependencyContainer.Resolve<IKeyboardBufferService>();
            propertyProviderManager = dependencyContainer.Resolve<IPropertyProviderManager>();
            uiService = dependencyContainer.Resolve<IUiService>();
            viewRepresentationService = dependencyContainer.Resolve<IViewRepresentationService>();

            // Runs last because it uses the four services resolved just above.
            InitializeServices();
        }

        internal DependencyContainer DependencyContainer => dependencyContainer;

        #region DI Container

        /// <summary>
        /// AnyConcreteTypeNotAlreadyRegisteredSource lets concrete types resolve without explicit
        /// registration; each configurator then adds the mappings for its own layer.
        /// </summary>
        private static IContainer ConfigureDependencyContainer(DependencyContainer dependencyContainer)
        {
            var containerBuilder = new ContainerBuilder();

            containerBuilder.RegisterInstance(dependencyContainer).As<IDependencyContainer>().SingleInstance();
            containerBuilder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());

            CommonDependencyContainerConfigurator.Configure(containerBuilder);
            CommonViewsDependencyContainerConfigurator.Configure(containerBuilder);
            DataModelDependencyContainerConfigurator.Configure(containerBuilder);
            ViewsDependencyContainerConfigurator.Configure(containerBuilder);
            ServerDependencyContainerConfigurator.Configure(containerBuilder);

            return containerBuilder.Build();
        }

        #endregion

        /// <summary>
        /// Associates the page name InteractiveProperties with a creator that returns a new
        /// InteractivePropertiesOptionsPage.
        /// </summary>
        protected override void RegisterOptionsPages()
        {
            RegisterOptionsPageCreator(
                "InteractiveProperties",
                () => new InteractivePropertiesOptionsPage());
        }

        #region Commands

        /// <summary>
        /// Initialization order: the UI service first, then the provider manager with every
        /// IPropertyProvider the container resolves, then the view representation service, and last
        /// the shared view-model dependencies provider.
        /// </summary>
        void InitializeServices()
        {
            uiService.Initialize();
            propertyProviderManager.Initialize(dependencyContainer.ResolveAll <IPropertyProvider>());
            viewRepresentationService.Initialize();

            BaseViewModelDependenciesProvider.Initialize(dependencyContainer);
        }

        /// <summary>
        /// Each command pairs a handler with a state callback; every state callback in this class
        /// only sets enabled and visible to true.
        /// </summary>
        protected override void InitializeCommands()
        {
            CommandLauncher.RegisterCommand("DisplayInteractivePropertiesPanel", new CommandProc(OnDisplayPanelCommand),
                new GetStateProc(GetDisplayPanelCommandState));
            CommandLauncher.RegisterCommand("ForceRefreshProperties", new CommandProc(OnForceRefreshProperties),
                new GetStateProc(GetForceRefreshPropertiesCommandState));
            CommandLauncher.RegisterCommand("SuspendPanel", new CommandProc(OnSuspendPanel),
                new GetStateProc(GetSuspendPanelCommandState));
            CommandLauncher.RegisterCommand("ResumePanel", new CommandProc(OnResumePanel),
                new GetStateProc(GetResumePanelCommandState));
            CommandLauncher.RegisterCommand("WarmUp", new CommandProc(OnWarmUpCommand),
                new GetStateProc(GetWarmUpCommandState));
        }

        void OnForceRefreshProperties(IServerDocumentView documentView, StringBuilder parameters)
        {
            // A null view, or a view without an owner document, makes the command do nothing.
            var document = documentView?.GetOwnerDocument();
            if (document != null)
            {
                var provider = propertyProviderManager.GetProviderByDocument(document);
                // Documents without a registered provider are skipped.
                provider?.ForceRefreshItem(document);
            }
        }
        
        void OnSuspendPanel(IServerDocumentView documentView, StringBuilder parameters)
        {
            // Suspend and Resume act only on the provider for the "SCH" kind, regardless of which
            // view the command came from.
            var provider = propertyProviderManager.GetProviderByDocumentKind("SCH");
            provider?.Suspend();
        }
        
        void OnResumePanel(IServerDocumentView documentView, StringBuilder parameters)
        {
            var provider = propertyProviderManager.GetProviderByDocumentKind("SCH");
            provider?.Resume();
        }

        /// <summary>
        /// Parses the command parameters, then shows either a modal properties dialog or the panel.
        /// The keyboard hook stays set for the whole method and is released in finally, even on an
        /// early return or an exception.
        /// </summary>
        void OnDisplayPanelCommand(IServerDocumentView documentView, StringBuilder parameters)
        {
            try
            {
                // Hooked to avoid dialog pasting into textbox on key pressed 
                keyboardBufferService.SetKeyboardHook();
                
                var parsedParameters = ViewParamsParser.Parse(parameters?.ToString());
                
                // A missing Action defaults to Show. SetFocus, FocusToOriginalDoc and
                // IsPlacingPrimitive count as set only when they exactly equal bool.TrueString
                // ("True"), so a lowercase "true" reads as false.
                var action = DictionaryExtensions.GetValueOrDefault(parsedParameters, "Action", "Show");
                var needFocus = parsedParameters.ContainsKey("SetFocus") && parsedParameters["SetFocus"] == bool.TrueString;
                var showCustomTab = parsedParameters.ContainsKey("CustomTab");
                
                parsedParameters.TryGetValue("TargetObject", out var targetObjectString);
                parsedParameters.TryGetValue("FocusTarget", out var propertyGroupName);
                // Dialog mode applies only when Mode has exactly the value Dialog.
                var showDialog = parsedParameters.ContainsKey("Mode") && parsedParameters["Mode"] == "Dialog";
                var focusToOriginalDoc = parsedParameters.ContainsKey("FocusToOriginalDoc")
                                         && parsedParameters["FocusToOriginalDoc"] == bool.TrueString;
                var isPlacing = parsedParameters.ContainsKey("IsPlacingPrimitive")
                                && parsedParameters["IsPlacingPrimitive"] == bool.TrueString;
                var customPropertyTabName = string.Empty;
                // A CustomTab key with any value, even an empty one, turns showCustomTab on.
                if (showCustomTab)
                {
                    customPropertyTabName = parsedParameters["CustomTab"];
                }
                
                // FocusToOriginalDoc=True without Mode=Dialog ends the command before anything is
                // shown.
                if (focusToOriginalDoc && !showDialog)
                {
                    return;
                }

                var document = documentView?.GetOwnerDocument();
                if (document == null)
                {
                    return;
                }
                var provider = propertyProviderManager.GetProviderByDocument(document);

                // The dialog is used only when it was requested and the document's provider
                // supports it; in every other case, including a null provider, the panel path
                // runs.
                if (showDialog && provider != null && provider.IsDialogSupported())
                {
                    ShowPropertiesDialog(document, provider);
                    return;
                }

                ShowPropertiesPanel(document, provider, action, needFocus, showCustomTab, targetObjectString,
                    propertyGroupName, customPropertyTabName, isPlacing);
            }
            finally
            {
                keyboardBufferService.StopHook();
            }
        }

        /// <summary>
        /// WaitUntilComplete only waits, while PrepareProvider first prepares each comma-separated
        /// DocKind and then waits; any other Action does nothing.
        /// </summary>
        void OnWarmUpCommand(IServerDocumentView documentView, StringBuilder parameters)
        {
            var parsedParameters = ViewParamsParser.Parse(parameters?.ToString());

            var isWaitForComplete = false;
            var action = parsedParameters.GetValueOrEmpty("Action");
            if (action.Equals("WaitUntilComplete", StringComparison.OrdinalIgnoreCase))
            {
                isWaitForComplete = true;
            }
            else if (action.Equals("PrepareProvider", StringComparison.OrdinalIgnoreCase))
            {
                var docKinds = parsedParameters.GetValueOrEmpty("DocKind").Split(',');
                foreach (var docKind in docKinds)
                {
                    propertyProviderManager.PrepareProviderForDocumentKind(docKind);
                }

                // Split returns at least one element, so docKinds.Length > 0 holds whenever this
                // branch runs, even for an empty DocKind.
                isWaitForComplete = docKinds.Length > 0;
            }

            if (isWaitForComplete)
            {
                // Loops, pumping all pending window messages on each pass, until IsWarmUpRunning
                // turns false, so the command does not return before the warm-up finishes.
                while (viewRepresentationService.IsWarmUpRunning)
                {
                    WinApiHelper.ProcessMessages(WinApiHelper.ProcessMessagesFilter.All, 0, 0);
                }
            }
        }

        void ShowPropertiesDialog(IServerDocument document, IPropertyProvider provider)
        {
            // The stopwatch is started before the selection is read and is then handed to the
            // presenter.
            var stopwatch = Stopwatch.StartNew();

            var selection = provider.ReadSelectionFromDocumentExplicit(document, true);
            // Null objects are dropped and only the first remaining object is presented; a null or
            // empty selection shows nothing.
            var objects = selection?.Select(x => x.Obj).Where(x => x != null).ToArray();
            if (objects == null || objects.Length == 0)
            {
                return;
            }

            var firstObject = objects.First();
            viewRepresentationService.PresentDialogWindowForPrimitive(firstObject, document, null, null, stopwatch);
        }

        void ShowPropertiesPanel(IServerDocument document, IPropertyProvider provider, string action, bool needFocus,
            bool showCustomTab, string? targetObjectString, string? propertyGroupName, string? customPropertyTabName,
            bool isPlacing)
        {
            // Nothing happens when the document has no provider.
            if (provider != null)
            {
                var panelId = provider.GetInteractivePropertiesPanelViewId(document);
                // For example, action Show, needFocus true and panel id P give
                // "Action=Show|SetFocus=True|ObjectKind=Panel|ID=P", because a bool interpolates
                // as True or False.
                var str = $"Action={action}|SetFocus={needFocus}|ObjectKind=Panel|ID={panelId}";
                var client = GlobalVars.Client;
                var curView = client.GetCurrentView();
                // The string goes to the client's CustomizeResources command together with the
                // current view, and that view is then focused.
                DXP.Utils.MessageRouterSendCommandToModule("Client:CustomizeResources", ref str, curView);
                curView?.SetFocus();

                // The panel is made visible here only for Show, and only when it is valid in the
                // current form but currently hidden.
                if (action == "Show"
                    && client.GetGUIManager().IsPanelValidInCurrentForm(panelId)
                    && !client.GetGUIManager().IsPanelVisibleInCurrentForm(panelId))
                {
                    client.GetGUIManager()?.SetPanelVisibleInCurrentForm(panelId, true);
                }

                // The provider resolves a TargetObject parameter; when it finds a result, that
                // result is presented as the single primitive together with the placing flag.
                if (targetObjectString != null)
                {
                    var emptyKindList = provider.GetObjectByTargetObjectString(document, targetObjectString);
                    if (emptyKindList != null)
                    {
                        viewRepresentationService?.PresentViewForPrimitives(new[] {emptyKindList}, document, isPlacing);
                    }
                }

                if (needFocus)
                {
                    // The panel view is looked up again by the same id; if it is not an
                    // IInteractivePropertiesPanelView, ippView is null and the old workflow
                    // receives null.
                    var ippView =
                        document.GetViewByName(provider.GetInteractivePropertiesPanelViewId(document)) as IInteractivePropertiesPanelView;
                    // A form with the new workflow active gets focus directly along with the
                    // custom tab name; everything else, including a missing view or form, goes
                    // through SetFocusOldWorkflow.
                    if ((ippView as ServerDocumentPanelView)?.Frm is InteractivePropertiesPanelForm frm && frm.IsNewWorkflowActive)
                    {
                        ippView.Focus();
                        frm.SetDefaultFocusNewWorkflow(customPropertyTabName);
                    }
                    else
                    {
                        SetFocusOldWorkflow(document, provider, showCustomTab, propertyGroupName, customPropertyTabName, ippView);
                    }
                }
            }
        }

        /// <summary>
        /// Focus changes happen only while the panel's window exists. Focus actions scheduled
        /// earlier under this module's name are cancelled first, so only the latest request runs
        /// when the dispatcher context becomes idle.
        /// </summary>
        private void SetFocusOldWorkflow(IServerDocument document, IPropertyProvider provider, bool showCustomTab, string? focusTargetString,
            string? customTab, IInteractivePropertiesPanelView? ippView)
        {
            var frm = (ippView as ServerDocumentPanelView)?.Frm as InteractivePropertiesPanelForm;
            if (ippView?.Visible == true)
            {
                DeferredDispatcherQueueHelper.CancelAllScheduledActions(Dispatcher.CurrentDispatcher,
                    nameof(InteractivePropertiesServerModule));
                // If the document is in an interactive process during which the provider does not
                // support editing, the view for that process is presented and focus is reset with
                // no target.
                if (viewRepresentationService?.IsInInteractiveProcess(document) == true
                    && provider.IsSupportedEditingDuringInteractiveProcess() == false)
                {
                    viewRepresentationService.PresentViewForInteractiveProcess(document);

                    DeferredDispatcherQueueHelper.ScheduleForContextIdle(Dispatcher.CurrentDispatcher,
                        nameof(InteractivePropertiesServerModule),
                        () =>
                        {
                            ippView.Focus();
                            frm?.ViewResetFocus(null);
                        });
                }
                else if (focusTargetString == null)
                {
                    // The selection is read now, but the first unfiltered entry is picked inside
                    // the deferred action.
                    var selection = provider.ReadSelectionFromDocumentExplicit(document, true);
                    DeferredDispatcherQueueHelper.ScheduleForContextIdle(Dispatcher.CurrentDispatcher,
                        nameof(InteractivePropertiesServerModule),
                        () =>
                        {
                            ippView.Focus();
                            frm?.ViewResetFocus(selection?.FirstOrDefault(s => !s.Filtered)?.Obj);
                        });
                }
                else
                {
                    // An explicit FocusTarget takes precedence over the current selection.
                    DeferredDispatcherQueueHelper.ScheduleForContextIdle(Dispatcher.CurrentDispatcher,
                        nameof(InteractivePropertiesServerModule),
                        () =>
                        {
                            ippView.Focus();
                            frm?.ViewResetFocus(focusTargetString);
                        });
                }
            }

            // Runs whether or not the panel is visible; it is skipped only when there is no form.
            if (showCustomTab)
            {
                frm?.OpenCustomTab(customTab);
            }
        }

        void GetDisplayPanelCommandState(IServerDocumentView document, StringBuilder argParameters, ref bool enabled,
            ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            enabled = true;
            visible = true;
        }

        void GetForceRefreshPropertiesCommandState(IServerDocumentView argcontext, StringBuilder argparameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imagefile)
        {
            enabled = true;
            visible = true;
        }

        void GetSuspendPanelCommandState(IServerDocumentView document, StringBuilder argParameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            enabled = true;
            visible = true;
        }
        
        void GetResumePanelCommandState(IServerDocumentView document, StringBuilder argParameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            enabled = true;
            visible = true;
        }

        private void GetWarmUpCommandState(IServerDocumentView document, StringBuilder argParameters, ref bool enabled, ref bool @checked,
            ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            enabled = true;
            visible = true;
        }

        #endregion
        #region IServerModule

        public override void ReceiveNotification(INotification notification)
        {
            // A notification that is not typed becomes null, and ProcessNotification ignores it.
            ProcessNotification(notification as ITypedNotification);
        }

        protected override IServerDocument? NewDocumentInstance(string kind, string fileName)
        {
            // Client is responsible for creating/opening documents
            return null;
        }

        #endregion
        #region ItypedNotification

        private void ProcessNotification(ITypedNotification? notification)
        {
            if (notification == null) return;

            // Only these two notification types are handled; all others are ignored.
            switch (notification.GetNotificationType())
            {
                case "melnotro.dxp.documentform":
                    ProcessDocumentFormNotification(notification);
                    break;
                case "melnotro.dxp.document":
                    uiService.PropagateDxpNotification(notification);
                    break;
            }
        }

        private void ProcessDocumentFormNotification(ITypedNotification notification)
        {
            var notificationCode = notification.GetNotificationCode();
            var formId = (notification as IDocumentFormNotification2)?.GetFormId() ?? -1;

            if (notificationCode == 2)
            {
                // A repeated code 2 for the same form id resets its entry; missing
                // form ids use -1.
                docInitialization[formId] = false;
            }
            else if (notificationCode == 0)
            {
                // Views refresh once per code 2: the first code 0 after it flips the entry to
                // true, and later code 0 notifications, or ones for forms without an entry, are
                // ignored. Example: codes 2, 0, 0 for form 7 refresh that form's views once.
                if (docInitialization.ContainsKey(formId) && docInitialization[formId] == false)
                {
                    docInitialization[formId] = true;
                    viewRepresentationService?.RefreshActiveViews(formId);
                }
            }
            else if (notificationCode == 3)
            {
                // Code 3 clears the view cache and removes the docInitialization entry.
                viewRepresentationService?.CleanupViewsCache(formId);
                // Once the entry is removed, later code 0 notifications are ignored until another
                // code 2 arrives.
                docInitialization.Remove(formId);
            }
        }

        #endregion

        #region Implementation of ICreateOptionsPage

        public IOptionsPage CreateOptionsPage(string serverName, string? optionsPageName,
            IOptionPageActions? optionPageActions)
        {
            // Forwards the request to the IOptionsPageFactory that the container resolves.
            return dependencyContainer.Resolve<IOptionsPageFactory>()
                .CreateOptionsPage(serverName, optionsPageName, optionPageActions);
        }

        #endregion

        #region Implementation of IExternalViewModelsRegistry

        public void RegisterExternalViewModels(IEnumerable<IViewModel> viewModels)
        {
            // External view models are passed directly to the view representation service.
            viewRepresentationService.RegisterExternalViewModels(viewModels);
        }

        #endregion
    }
}
