/*
 * Checks the constraints editor's view models against stubbed host services. The covered paths are
 * undo and redo through a command proxy, priority and basic-to-advanced conversion by dragging,
 * the name checks in the constraint dialog, and unlinking a constraint set in use. Editing, Named,
 * Model and Constraint come from DesignConstraintModelTests through the static using. Each test
 * records calls into local lists, so the asserts can see the order and number of host actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.DataProviders;
using Melnotro.ConstraintsManager.Abstractions.Integrations;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.Implementation.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.Models.Constraint;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.UI.ViewModels;
using Melnotro.ConstraintsManager.UI.ViewModels.Advanced;
using Melnotro.ConstraintsManager.UI.ViewModels.Constraints;
using Melnotro.ConstraintsManager.UI.ViewModels.Design;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;
using Melnotro.Infrastructure.Commands.Implementation;
using Melnotro.Infrastructure.Commands.Messages;
using Xunit;
using static Simulation.Tests.DesignConstraintModelTests;

namespace Simulation.Tests
{
    public class ConstraintsEditorTests
    {
        [Fact]
        public void TheEditorRunsTheDocumentsUndoAndRedoThroughTheCommandProxyUntilItIsUnloaded()
        {
            // Undo and Redo are logged; CanUndo follows the local flag so the test can switch it.
            var editing = Editing();
            var steps = new List<string>();
            var canUndo = false;
            HostObject.Answer(editing, "Undo", args => { steps.Add("undo"); return null; });
            HostObject.Answer(editing, "Redo", args => { steps.Add("redo"); return null; });
            HostObject.Answer(editing, "CanUndo", args => canUndo);
            // The host's command proxy, which runs the commands registered with it by name, as the variant manager holds it.
            var proxy = new Melnotro.VariantManager.Services.CommandProxyManager();
            // GND is passed as a design rule and Power as an advanced one.
            var editor = new MainDocumentEditorViewModel(new ConstraintsType(false), new[] { Named("GND", new Rule { RuleType = RuleType.Clearance }) },
                new[] { Named("Power", new Rule { RuleType = RuleType.Clearance }) }, new ExpressionScopeData[0],
                HostObject.Create<IDataProvider>(), HostObject.Create<ISettingsService>(), editing, HostObject.Create<IComparisonService>(),
                HostObject.Create<IValidationService>(), HostObject.Create<IViolationService>(), HostObject.Create<INavigationService>(),
                HostObject.Create<IDialogsProvider>(), HostObject.Create<IAnalyticsService>(), proxy, null);

            // Each page ends with an unnamed row after the real ones.
            Assert.Equal(new[] { "GND", null }, ((DesignDocumentViewModel)editor.Pages[0]).Items.Select(row => row.Name));
            // The advanced page lists the design row's rule beside the advanced one.
            Assert.Equal(new[] { "GND", "Power", null }, ((AdvancedDocumentViewModel)editor.Pages[1]).Items.Select(row => row.Name));
            // The proxy answers through the editor's registration, so CanUndo being false makes
            // Undo unavailable.
            Assert.False(proxy.CanExecuteCommand("Undo", null));
            canUndo = true;
            Assert.True(proxy.CanExecuteCommand("Undo", null));
            Assert.False(proxy.CanExecuteCommand("Redo", null));
            proxy.ExecuteCommand("Undo", null);
            proxy.ExecuteCommand("Redo", null);
            Assert.Equal(new[] { "undo", "redo" }, steps);

            // Unloading must unregister the commands. Undo then reports unavailable even though
            // CanUndo is true, and running it reaches nothing.
            editor.UnloadData();

            Assert.False(proxy.CanExecuteCommand("Undo", null));
            proxy.ExecuteCommand("Undo", null);
            Assert.Equal(2, steps.Count);
        }

        [Fact]
        public void DraggedRulesTakeTheirPlaceAsPriorityAndBasicRulesDroppedAmongAdvancedOnesBecomeAdvanced()
        {
            var editing = Editing();
            var undo = new List<Action>();
            // The stub runs the do delegate on its target at once and keeps the undo delegate, so
            // the test can reverse the action later.
            HostObject.Answer(editing, "ExecuteWeakAction", args =>
            {
                ((Delegate)args[1]).DynamicInvoke(args[0]);
                undo.Add(() => ((Delegate)args[2]).DynamicInvoke(args[0]));
                return null;
            });
            // Power starts ahead of GND, having priority 1 against 2.
            var gndRule = new Rule { RuleType = RuleType.Clearance, InternalPriority = 2 };
            var powerRule = new Rule { RuleType = RuleType.Clearance, InternalPriority = 1 };
            var gnd = Named("GND", gndRule);
            // Here the advanced rules come first and the design rules second, the opposite of the
            // editor's argument order.
            var rules = new AdvancedDocumentViewModel(new[] { Named("Power", powerRule) }, new[] { gnd }, new ExpressionScopeData[0],
                editing, HostObject.Create<IValidationService>(), HostObject.Create<IViolationService>(), null, null);

            // Rows follow priority. The design row GND is shown as managed, and an empty row ends
            // the list.
            Assert.Equal(new[] { "Power", "GND", null }, rules.Items.Select(row => row.Name));
            Assert.True(rules.Items[1].IsManaged);
            Assert.IsType<EmptyAdvancedConstraintModel>(rules.Items[2]);

            // Dropping GND first and Power second writes 1 and 2 back to their rules.
            rules.ReassignPriorities(new List<Tuple<AdvancedConstraintModel, uint>> { Tuple.Create(rules.Items[1], 1u), Tuple.Create(rules.Items[0], 2u) });
            Assert.Equal(1u, gndRule.InternalPriority);
            Assert.Equal(2u, powerRule.InternalPriority);

            var converted = new List<IConstraintData>();
            rules.ConstraintsConverted += (sender, args) => converted.AddRange(args.ConvertedConstraints);
            // All rows are passed. Only GND changes, since Power is already advanced and the empty
            // row holds no rule, so the event lists just GND.
            rules.ConvertToAdvancedRules(rules.Items.ToArray(), true);
            Assert.False(rules.Items[1].IsManaged);
            Assert.Same(gnd, rules.Items[1].Source);
            Assert.Equal(new[] { gnd }, converted);
            // The empty row is no rule to convert; undo makes the rule basic again.
            Assert.False(rules.ConvertToBasicRules(new[] { rules.Items[2] }));
            undo.Single()();
            Assert.True(rules.Items[1].IsManaged);

            // The search ignores case. The expected filter keeps GND and the empty row and hides
            // Power.
            rules.SearchString = "gnd";
            Assert.Equal(new[] { false, true, true }, rules.Items.Select(rules.OnFilter));
        }

        [Fact]
        public void TheConstraintDialogChecksANewNameAndWritesAnEditedOne()
        {
            var gnd = Named("GND");
            var vcc = Named("VCC");
            var editing = Editing();
            // Listeners are kept with their source, so handlers can be fired per object and
            // removals checked.
            var listeners = new List<(object Source, Delegate Handler)>();
            var context = HostObject.Create<IDocumentContext>();
            HostObject.Answer(context, "AddListener", args => { listeners.Add((args[1], (Delegate)args[2])); return null; });
            HostObject.Answer(context, "RemoveListener", args => { listeners.RemoveAll(l => l.Source == args[1]); return null; });
            HostObject.Answer(editing, "DocumentContext", context);

            // No source means add mode. An empty name, and one equal to an existing name in any
            // case, are errors; "Power " passes.
            var added = new EditConstraintViewModel(null, ConstraintSetType.Group, new[] { gnd, vcc }, editing);
            Assert.False(added.IsEditMode);
            Assert.Equal(ConstraintSetType.Group, added.Type);
            Assert.Equal("Name can not be empty", added.Error);
            added.Name = "gnd";
            Assert.Equal("Name must be unique", added.Error);
            added.Name = "Power ";
            Assert.Null(added.Error);
            Assert.True(added.Apply());

            var edited = new EditConstraintViewModel(vcc, ConstraintSetType.ConstraintSet, new[] { gnd, vcc }, editing);
            Assert.True(edited.IsEditMode);
            Assert.Equal("VCC", edited.Name);
            Assert.Null(edited.Error);
            // Subscribing registers a listener on other constraints' scope groups, which the test
            // finds for GND below.
            edited.SubscribeNotifications();
            edited.Name = "Power";
            // Another constraint renamed while the dialog is open takes the name.
            var changed = new List<string>();
            edited.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
            ((ScopeGroupData)gnd.ScopeGroup).Name = "Power";
            var message = HostObject.Create<IObjectPropertiesChangeMessage>();
            HostObject.Answer(message, "IsPropertyChanged", args => (string)args[0] == "Name");
            // A message that only Name changed must raise just Error. The clash then blocks Apply,
            // and VCC keeps its name.
            listeners.Single(l => l.Source == gnd.ScopeGroup).Handler.DynamicInvoke(message);
            Assert.Equal(new[] { "Error" }, changed);
            Assert.False(edited.Apply());
            Assert.Equal("VCC", vcc.ScopeGroup.Name);

            // A name no one else holds applies and is written to the scope group.
            edited.Name = "VCC-Power";
            Assert.True(edited.Apply());
            Assert.Equal("VCC-Power", vcc.ScopeGroup.Name);
            edited.UnSubscribeNotifications();
            // Unsubscribing must remove every listener the dialog added.
            Assert.Empty(listeners);
        }

        [Fact]
        public void DeletingAConstraintSetInUseNamesTheRowsThatUseItAndUnlinksThem()
        {
            // A constraint set with one clearance rule, used as a template below.
            var set = Named("Fine pitch", new Rule { Identity = "s1", RuleType = RuleType.Clearance });
            var dialogs = HostObject.Create<IDialogsProvider>();
            var analytics = HostObject.Create<IAnalyticsService>();
            var rows = new[] { "VCC", "GND", "CLK" }.Select(name =>
            {
                var row = Model(Constraint(new Rule { RuleType = RuleType.Clearance }), dialogs, analytics);
                row.Name = name;
                return row;
            }).ToList();
            // VCC and GND use the set and CLK doesn't.
            rows[0].ConstraintSet = set;
            rows[1].ConstraintSet = set;

            var delete = new DeleteUsedConstraintViewModel(set, rows);

            Assert.Equal("Fine pitch", delete.SourceName);
            Assert.True(delete.IsUsed);
            // Users are listed by name, GND before VCC, not in row order.
            Assert.Equal(new[] { "GND", "VCC" }, delete.UsedBy);
            // Unlinking clears every row's set and the template flag on its rule. A fresh check
            // then finds the set unused.
            delete.Unlink();
            Assert.All(rows, row => Assert.Null(row.ConstraintSet));
            Assert.All(rows, row => Assert.False(row.Rules.Single().IsTemplateUsed));
            Assert.False(new DeleteUsedConstraintViewModel(set, rows).IsUsed);
        }
    }
}
