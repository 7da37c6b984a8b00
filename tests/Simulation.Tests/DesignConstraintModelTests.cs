/*
 * Covers the design-view constraint models. This includes linking and unlinking constraint sets,
 * the detach prompt before editing a rule that follows a set, and where the placeholder row sorts.
 * It also covers renaming and scoping an advanced rule, and the design document's row list.
 * Constraint and Named build host constraints from rules, and Editing supplies an editing service
 * that applies property writes directly and defers commit actions. Model wires a
 * DesignConstraintModel to those services. Tests then change properties and read back rule
 * templates, change events, analytics and validation calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Interop;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.Implementation.Constraints;
using Melnotro.ConstraintsManager.Implementation.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.Models.Design;
using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.UI.ViewModels.Design;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;
using Melnotro.Infrastructure.Commands.Implementation;
using Melnotro.Infrastructure.Commands.Messages;
using Xunit;

namespace Simulation.Tests
{
    public class DesignConstraintModelTests
    {
        /// <summary>
        /// Plain rule data. Template is what linking a set writes and unlinking clears.
        /// </summary>
        internal class Rule : IRuleData
        {
            public string Identity { get; set; }
            public RuleType RuleType { get; set; }
            public IRuleData Template { get; set; }
            public string Name { get; set; }
            public uint InternalPriority { get; set; }
        }

        /// <summary>
        /// The Rules member returns this same array, so tests share rule objects with the model and
        /// can inspect them afterwards.
        /// </summary>
        internal static IConstraintData Constraint(params IRuleData[] rules)
        {
            var constraint = HostObject.Create<IConstraintData>();
            HostObject.Answer(constraint, "Rules", rules);
            return constraint;
        }

        /// <summary>
        /// Adds a scope group name, which the design document uses to order its rows.
        /// </summary>
        internal static IConstraintData Named(string name, params IRuleData[] rules)
        {
            var constraint = Constraint(rules);
            HostObject.Answer(constraint, "ScopeGroup", new ScopeGroupData { Name = name });
            return constraint;
        }

        /// <summary>The host's editing service: one transaction, whose commit actions run when the outermost step ends.</summary>
        internal static IEditingService Editing()
        {
            var editing = HostObject.Create<IEditingService>();
            // Nesting depth of DoInTransaction. Commit actions run only when it returns to zero,
            // so an inner transaction never fires them early.
            var depth = 0;
            var onCommit = new List<Action>();
            HostObject.Answer(editing, "DoInTransaction", args =>
            {
                depth++;
                ((Action)args[0])();
                if (--depth == 0)
                {
                    // The list is copied and cleared before it runs. An action that queues more
                    // commit work therefore does not alter the list being iterated, and that work
                    // waits for the next outermost transaction.
                    var actions = onCommit.ToList();
                    onCommit.Clear();
                    actions.ForEach(a => a());
                }
                return null;
            });
            HostObject.Answer(editing, "SetWeakProperty", args =>
            {
                // The third argument is a lambda whose body selects a member. SetWeakProperty
                // treats that member as a field, while SetProperty looks up a property by name on
                // the target's runtime type. Any other lambda body makes the cast throw.
                var member = (MemberExpression)((LambdaExpression)args[2]).Body;
                ((FieldInfo)member.Member).SetValue(args[0], args[1]);
                return null;
            });
            HostObject.Answer(editing, "SetProperty", args =>
            {
                var member = (MemberExpression)((LambdaExpression)args[2]).Body;
                args[0].GetType().GetProperty(member.Member.Name).SetValue(args[0], args[1]);
                return null;
            });
            // Weak actions run at once with the target as their argument. ExecuteOnCommit queues
            // the same call until the outermost transaction ends.
            HostObject.Answer(editing, "ExecuteWeakAction", args => ((Delegate)args[1]).DynamicInvoke(args[0]));
            HostObject.Answer(editing, "ExecuteOnCommit", args =>
            {
                onCommit.Add(() => ((Delegate)args[1]).DynamicInvoke(args[0]));
                return null;
            });
            return editing;
        }

        /// <summary>
        /// Passes null as the second constructor argument and fresh host objects for comparison,
        /// validation, violation and navigation; only the dialogs and analytics services vary
        /// between tests.
        /// </summary>
        internal static DesignConstraintModel Model(IConstraintData source, IDialogsProvider dialogs, IAnalyticsService analytics) =>
            new DesignConstraintModel(new ConstraintsType(false), null, source, Editing(), HostObject.Create<IComparisonService>(),
                HostObject.Create<IValidationService>(), HostObject.Create<IViolationService>(),
                HostObject.Create<INavigationService>(), dialogs, analytics);

        [Fact]
        public void LinkingASetMakesItsRulesTemplatesAndUnlinkingResetsThem()
        {
            var clearance = new Rule { Identity = "c1", RuleType = RuleType.Clearance };
            var setClearance = new Rule { Identity = "s1", RuleType = RuleType.Clearance };
            var set = Constraint(setClearance);
            var model = Model(Constraint(clearance), HostObject.Create<IDialogsProvider>(), HostObject.Create<IAnalyticsService>());
            var changes = 0;
            model.ConstraintSetChanged += (s, e) => changes++;

            // Linking makes the set's clearance rule the template of the design's clearance rule,
            // and raises ConstraintSetChanged once.
            model.ConstraintSet = set;

            Assert.Same(set, model.ConstraintSet);
            Assert.Same(setClearance, clearance.Template);
            Assert.True(model.Rules.Single().IsTemplateUsed);
            Assert.Equal(1, changes);
            // Linking alone does not mark the set as changed; detaching a rule does, as the next
            // test shows.
            Assert.False(model.IsConstraintSetChanged);

            // An EmptyConstraintData counts as no set: ConstraintSet reads back null and the
            // presenter becomes the empty singleton.
            model.ConstraintSet = new EmptyConstraintData();

            Assert.Null(model.ConstraintSet);
            Assert.Null(clearance.Template);
            Assert.False(model.Rules.Single().IsTemplateUsed);
            Assert.Equal(2, changes);
            Assert.Same(DesignConstraintSetEmptyPresenter.Empty, model.ConstraintSetPresenter);

            // Unlinking again changes nothing.
            model.ConstraintSet = new EmptyConstraintData();
            Assert.Equal(2, changes);
        }

        [Fact]
        public void EditingARuleOfASetAsksToDetachAndARefusalCancelsEveryStep()
        {
            var clearance = new Rule { Identity = "c1", RuleType = RuleType.Clearance };
            var setClearance = new Rule { Identity = "s1", RuleType = RuleType.Clearance };
            var dialogs = HostObject.Create<IDialogsProvider>();
            var asked = 0;
            var confirm = false;
            // Every confirm prompt is counted and answered from confirm, which starts out as a
            // refusal.
            HostObject.Answer(dialogs, "ShowConfirmDialog", args => { asked++; return confirm; });
            var analytics = HostObject.Create<IAnalyticsService>();
            var tracked = new List<string>();
            // Both analytics calls are recorded as argument 1, "=", then argument 2, giving
            // entries such as ResetConstraintProfile=True.
            HostObject.Answer(analytics, "TrackFeatureBoolean", args => { tracked.Add(args[1] + "=" + args[2]); return null; });
            HostObject.Answer(analytics, "TrackFeatureValue", args => { tracked.Add(args[1] + "=" + args[2]); return null; });
            var model = Model(Constraint(clearance), dialogs, analytics);
            model.ConstraintSet = Constraint(setClearance);
            var rule = model.Rules.Single();
            var edits = 0;

            // These two flags put the rule at the start of an edit, where a rule that follows a
            // set must ask before detaching.
            rule.IsRuleChanging = true;
            rule.IsStartRuleChanging = true;
            // Both calls are refused, yet asked ends at 1, so the second call does not prompt
            // again. Neither edit runs, and the rule keeps following the set.
            Assert.False(rule.ChangeRule(() => edits++));
            Assert.False(rule.ChangeRule(() => edits++));
            Assert.Equal(0, edits);
            Assert.Equal(1, asked);
            Assert.True(rule.IsTemplateUsed);

            confirm = true;
            // IsStartRuleChanging is set again so that the next change prompts once more.
            rule.IsStartRuleChanging = true;
            Assert.True(rule.ChangeRule(() => edits++));
            Assert.Equal(1, edits);
            Assert.Equal(2, asked);
            // Accepting detaches the rule in the model and flags the set as changed, yet the rule
            // data keeps its Template.
            Assert.False(rule.IsTemplateUsed);
            Assert.Same(setClearance, clearance.Template);
            Assert.True(model.IsConstraintSetChanged);

            // A rule no longer following the set is edited without asking.
            rule.IsRuleChanging = false;
            Assert.True(rule.ChangeRule(() => edits++));
            Assert.Equal(2, asked);
            // After a detached edit, the rule creates its data automatically when edited.
            Assert.True(rule.AutoCreateRuleDataOnEditing);
            // Analytics order: the refusal, then the acceptance, then one clearance rule created.
            Assert.Equal(new[] { "ResetConstraintProfile=True", "ResetConstraintProfile=False", "CreateRule.Clearance=1" }, tracked);
        }

        [Fact]
        public void PlaceholderRowsSortAfterDesignRows()
        {
            var dialogs = HostObject.Create<IDialogsProvider>();
            var analytics = HostObject.Create<IAnalyticsService>();
            // Placeholder row built with true and 2. The test expects its VisualOrder to be
            // int.MaxValue - 3.
            var placeholder = new EmptyDesignConstraintModel(new ConstraintsType(true), true, 2, Editing(),
                HostObject.Create<IComparisonService>(), HostObject.Create<IValidationService>(), HostObject.Create<IViolationService>(),
                HostObject.Create<INavigationService>(), dialogs, analytics);
            var b = Model(Constraint(), dialogs, analytics);
            b.Name = "b";
            var a = Model(Constraint(), dialogs, analytics);
            a.Name = "a";
            var rows = new List<DesignConstraintModel> { placeholder, b, a };

            // CompareTo puts a before b by name and the placeholder last, whatever the starting
            // list order.
            rows.Sort((x, y) => x.CompareTo(y));

            Assert.Equal(new[] { a, b, placeholder }, rows);
            Assert.Equal(int.MaxValue - 3, placeholder.VisualOrder);
        }
    
        [Fact]
        public void RenamingAnAdvancedRuleWritesBothNamesAndAnExpressionEditIsValidated()
        {
            // The group and the rule data both start as Old, so the rename can be checked on each.
            var group = new ScopeGroupData { Name = "Old" };
            var ruleData = new Rule { Name = "Old", RuleType = RuleType.Clearance, InternalPriority = 3 };
            var source = Constraint();
            HostObject.Answer(source, "ScopeGroup", group);
            var rule = new BaseRule(RuleType.Clearance);
            rule.AddRuleData(ruleData, true);
            var listeners = new List<(object Source, Delegate Handler)>();
            var context = HostObject.Create<IDocumentContext>();
            // Records each listener's source and handler, so the test can later deliver a
            // property-change message by hand.
            HostObject.Answer(context, "AddListener", args => { listeners.Add((args[1], (Delegate)args[2])); return null; });
            var editing = Editing();
            HostObject.Answer(editing, "DocumentContext", context);
            var validated = new List<ValidationKind>();
            var validation = HostObject.Create<IValidationService>();
            // Validation calls are recorded by kind, so the test can show which edits trigger one.
            HostObject.Answer(validation, "ValidateConstraint", args => { validated.Add((ValidationKind)args[1]); return null; });
            var model = new AdvancedConstraintModel(source, editing, validation, HostObject.Create<IViolationService>(), rule);
            model.SetSource(source);

            // The setter writes through the editing service into both the group and the rule data.
            // The row's own Name waits for the change message.
            model.Name = "Power";

            Assert.Equal("Power", group.Name);
            Assert.Equal("Power", ruleData.Name);
            // The row's name follows the document's change message.
            Assert.Equal("Old", model.Name);
            var message = HostObject.Create<IObjectPropertiesChangeMessage>();
            HostObject.Answer(message, "Object", ruleData);
            HostObject.Answer(message, "IsPropertyChanged", args => (string)args[0] == "Name");
            // Delivers a Name change for ruleData to its registered handler, as the document
            // would.
            listeners.Single(l => l.Source == ruleData).Handler.DynamicInvoke(message);
            Assert.Equal("Power", model.Name);
            // Priority reads the rule data's InternalPriority, 3.
            Assert.Equal((uint)3, model.Priority);

            var from = new AdvancedScopeExpressionModel(new ExpressionScopeData("Power", "InNetClass('Power')", true, false, false), editing);
            var to = new AdvancedScopeExpressionModel(new ExpressionScopeData("Board", "OnLayer('Top')", true, false, false), editing);
            // GetRuleValues starts with the lower-cased name, the priority, then the from and to
            // expressions, separated by bars; a missing scope leaves its field empty.
            Assert.StartsWith("power|3|||", model.GetRuleValues());
            model.FromScope = from;
            // Setting FromScope stores the scope's data on the group.
            Assert.Same(from.Data, group.ScopeDataFrom);
            // The row's search text follows new scopes.
            Assert.StartsWith("power|3|InNetClass('Power')||", model.GetRuleValues());
            model.ToScope = to;
            Assert.StartsWith("power|3|InNetClass('Power')|OnLayer('Top')|", model.GetRuleValues());
            // Choosing scopes triggers no validation; editing the expression of a chosen scope
            // triggers exactly one, of kind Expression.
            Assert.Empty(validated);
            from.Expression = "InNet('VCC')";
            Assert.Equal(ValidationKind.Expression, Assert.Single(validated));
        }

        [Fact]
        public void TheDesignDocumentListsItsConstraintsByNameAndHandsOnRuleChanges()
        {
            var clearance = new Rule { Identity = "c1", RuleType = RuleType.Clearance };
            var dialogs = HostObject.Create<IDialogsProvider>();
            // Two named constraints, given out of name order; the list also gains a placeholder
            // row expected at the end.
            var viewModel = new DesignDocumentViewModel(new ConstraintsType(false), new[] { Named("VCC", clearance), Named("GND") },
                Editing(), HostObject.Create<IComparisonService>(), HostObject.Create<IValidationService>(),
                HostObject.Create<IViolationService>(), HostObject.Create<INavigationService>(), dialogs,
                HostObject.Create<IAnalyticsService>(), null);
            var changed = new List<BaseRule>();
            viewModel.RuleChanged += (s, e) => changed.Add(e.Rule);

            // Rows are sorted by name, GND before VCC, and the unnamed placeholder comes last.
            Assert.Equal(new[] { "GND", "VCC", null }, viewModel.Items.Select(m => m.Name));
            Assert.IsType<EmptyDesignConstraintModel>(viewModel.Items.Last());

            var rule = viewModel.Items[1].Rules.Single();
            // VCC's clearance rule follows no set, so the change runs and RuleChanged carries that
            // rule.
            Assert.True(rule.ChangeRule(() => { }));
            Assert.Same(rule, Assert.Single(changed));

            // A change the user refuses to detach from its constraint set is not handed on.
            viewModel.Items[1].ConstraintSet = Constraint(new Rule { Identity = "s1", RuleType = RuleType.Clearance });
            Assert.False(rule.ChangeRule(() => { }));
            Assert.Single(changed);

            // A scope picked in the empty row gets its row in name order; a listed one is only selected.
            var gnd = viewModel.Items[0];
            // GND is already listed, so AddConstraint only makes it current.
            viewModel.AddConstraint(gnd.ScopeGroupData);
            Assert.Same(gnd, viewModel.CurrentItem);
            // A new group is inserted between GND and VCC, and the placeholder stays last.
            viewModel.AddConstraint(new ScopeGroupData { Name = "Power" });
            Assert.Equal(new[] { "GND", "Power", "VCC", null }, viewModel.Items.Select(m => m.Name));
            // Creating a class succeeds for a new name and fails the second time for the same
            // name.
            Assert.True(viewModel.TryCreateConstraintClass(new ConstraintsType(true), "Power"));
            Assert.False(viewModel.TryCreateConstraintClass(new ConstraintsType(true), "Power"));
        }
    }
}
