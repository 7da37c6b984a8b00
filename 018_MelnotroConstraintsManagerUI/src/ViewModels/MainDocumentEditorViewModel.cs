using System;
using System.Collections.Generic;
using Infrastructure.Messaging.Interfaces;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.DataProviders;
using Melnotro.ConstraintsManager.Abstractions.Integrations;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.UI.ViewModels.Advanced;
using Melnotro.ConstraintsManager.UI.ViewModels.Design;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;
using Melnotro.Controls.Wpf;
using ICommandProxyManager = Melnotro.VariantManager.Contracts.Services.ICommandProxyManager;

namespace Melnotro.ConstraintsManager.UI.ViewModels
{
    /// <summary>
    /// The view model of a constraints document's editor, which the host's constraints manager makes with the
    /// document: the design page over the document's design rows, the advanced page over its advanced rules and the
    /// design rows' rules, and the document's undo and redo, which the editor runs through the command proxy.
    /// </summary>
    public class MainDocumentEditorViewModel : NotifyPropertyChangedBase, IMainViewModel
    {
        public const string UndoCommand = "Undo";
        public const string RedoCommand = "Redo";

        private readonly Lazy<IHelpWidgetService> helpWidgetService;

        public MainDocumentEditorViewModel(ConstraintsType designConstraintsType, IEnumerable<IConstraintData> designConstraints,
            IEnumerable<IConstraintData> advancedConstraints, IEnumerable<ExpressionScopeData> customScopes,
            IDataProvider dataProvider, ISettingsService settingsService, IEditingService editingService,
            IComparisonService comparisonService, IValidationService validationService, IViolationService violationService,
            INavigationService navigationService, IDialogsProvider dialogsProvider, IAnalyticsService analyticsService,
            ICommandProxyManager commandProxy, IMessenger messenger)
        {
            var constraints = new List<IConstraintData>(designConstraints);
            CommandProxy = commandProxy;
            // Made when the view first asks for it: the tour's steps are WPF elements.
            helpWidgetService = new Lazy<IHelpWidgetService>(() => new HelpWidgetService(dataProvider, settingsService));
            Pages = new object[]
            {
                new DesignDocumentViewModel(designConstraintsType, constraints, editingService, comparisonService,
                    validationService, violationService, navigationService, dialogsProvider, analyticsService, messenger),
                new AdvancedDocumentViewModel(advancedConstraints, constraints, customScopes, editingService,
                    validationService, violationService, () => HelpWidgetService, messenger)
            };

            commandProxy.RegisterCommand(UndoCommand, new SimpleCommand(editingService.Undo, () => editingService.CanUndo));
            commandProxy.RegisterCommand(RedoCommand, new SimpleCommand(editingService.Redo, () => editingService.CanRedo));
        }

        public IHelpWidgetService HelpWidgetService => helpWidgetService.Value;

        public ICommandProxyManager CommandProxy { get; }

        public IReadOnlyList<object> Pages { get; }

        /// <summary>The editor closed: the command proxy no longer runs its undo and redo.</summary>
        public void UnloadData()
        {
            CommandProxy.UnRegisterCommand(UndoCommand);
            CommandProxy.UnRegisterCommand(RedoCommand);
        }
    }
}
