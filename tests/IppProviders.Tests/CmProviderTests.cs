/*
 * Drives the constraints-manager property provider and its Design, Advanced and ConstraintSet view
 * models over host interfaces whose members answer with what HostObject.Answer gives them, either
 * a fixed value or a function of the call's argument array. The provider turns the selected
 * entities of a constraints document into data objects chosen by entity kind. Each view model is
 * handed such data objects and reaches the entity through them. The tests record entity calls in
 * lists or counters and compare them with what each view model step should have done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Interop;
using InteractiveProperties.Providers.CM.Views.Behaviors;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.Document;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Validation.ValidationResults;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.CM.Views;
using RT_ClientServerInterface;
using Xunit;
using CmConfigurator = InteractiveProperties.Providers.CM.Views.PluginDependencyContainerConfigurator;

namespace IppProviders.Tests
{
    public class CmProviderTests
    {
        /// <summary>
        /// Builds the provider with the factory the configurator registers; the configurator's scan
        /// of its assembly and the host's view service load WPF and its Windows Forms host, which
        /// Mono cannot.
        /// </summary>
        private static IPropertyProvider LoadCmProvider()
        {
            var assembly = typeof(CmConfigurator).Assembly;
            // The factory type is created with nonPublic set to true, so a non-public
            // parameterless constructor is accepted.
            var factory = Activator.CreateInstance(assembly.GetType("InteractiveProperties.Providers.CM.DataModel.CmDataObjectFactory"), true);
            // NonPublic in the binding flags lets the provider's constructor be found whatever its
            // access, and null fills the view-service argument.
            return (IPropertyProvider)Activator.CreateInstance(assembly.GetType("InteractiveProperties.Providers.CM.Views.CmPropertyProvider"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { factory, null }, null);
        }

        /// <summary>
        /// The entity's kind is all the provider's factory gets to pick the data-object class, as
        /// the three IsType checks below show.
        /// </summary>
        private static IConstraintsManagerEntity Entity(CmEntityType type)
        {
            var entity = HostObject.Create<IConstraintsManagerEntity>();
            HostObject.Answer(entity, "GetEntityType", type);
            return entity;
        }

        private static IServerDocument Document(params IConstraintsManagerEntity[] selected)
        {
            // The document also takes IConstraintsManagerServerDocument, whose GetSelectedEntities
            // is what the provider reads the selection from.
            var document = HostObject.Create<IServerDocument>(typeof(IConstraintsManagerServerDocument));
            HostObject.Answer(document, "GetSelectedEntities", selected);
            return document;
        }

        [Fact]
        public void ProviderWrapsTheSelectedEntitiesOfAConstraintsDocument()
        {
            var provider = LoadCmProvider();
            var document = Document(Entity(CmEntityType.Design), Entity(CmEntityType.Advanced), Entity(CmEntityType.ConstraintSet));

            // CmPcbDoc is the provider's one native document kind.
            Assert.Equal(new[] { "CmPcbDoc" }, provider.GetNativeDocumentKinds());
            // Selection order is kept, so index 0, 1 and 2 hold the Design, Advanced and
            // ConstraintSet entities built above.
            var dataObjects = provider.ReadSelectionFromDocumentExplicit(document, false)
                .Select(selected => provider.CreateDataObjectFromExternalObject(selected.Obj)).ToArray();
            Assert.IsType<DesignDataObject>(dataObjects[0]);
            Assert.IsType<AdvancedDataObject>(dataObjects[1]);
            Assert.IsType<ConstraintSetDataObject>(dataObjects[2]);
            // An object that is not an entity yields null instead of an exception.
            Assert.Null(provider.CreateDataObjectFromExternalObject("not an entity"));
        }

        [Fact]
        public void DesignColumnsFoldByRuleTypeAndShowAllSetsEveryVisibleColumn()
        {
            var entity = Entity(CmEntityType.Design);
            var rule = HostObject.Create<IRuleData>();
            HostObject.Answer(rule, "Identity", "Clearance_1");
            HostObject.Answer(rule, "RuleType", RuleType.Clearance);
            HostObject.Answer(entity, "GetRules", new[] { rule });
            var visible = new Dictionary<string, bool>();
            var calls = new List<string>();
            // Column names missing from the dictionary count as hidden.
            HostObject.Answer(entity, "GetIsColumnVisible", a => visible.TryGetValue((string)a[0], out var v) && v);
            // Each SetIsColumnVisible call both updates the visibility and appends the column
            // name, so calls keeps their order.
            HostObject.Answer(entity, "SetIsColumnVisible", a => { visible[(string)a[0]] = (bool)a[1]; calls.Add((string)a[0]); return null; });
            HostObject.Answer(entity, "BeginGroupUpdate", a => { calls.Add("begin"); return null; });
            HostObject.Answer(entity, "EndGroupUpdate", a => { calls.Add("end"); return null; });
            var viewModel = new DesignViewModel { DataObjects = new[] { new DesignDataObject(entity) } };

            // Only the rule-type column shows while its group is folded, and the rule Clearance_1
            // has no column yet.
            Assert.Equal(new[] { "Clearance" }, viewModel.Columns.Select(c => c.Name));
            // Unfolding every group puts the rule's own column after its type column.
            new ExpandAllGroupsBehavior(viewModel).SetInitialState();
            Assert.Equal(new[] { "Clearance", "Clearance_1" }, viewModel.Columns.Select(c => c.Name));

            var changed = new List<string>();
            viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            viewModel.AreAllColumnsVisible = true;
            // All columns are set visible inside one BeginGroupUpdate and EndGroupUpdate pair, in
            // column order.
            Assert.Equal(new[] { "begin", "Clearance", "Clearance_1", "end" }, calls);
            Assert.True(viewModel.AreAllColumnsVisible);
            // The view model raises PropertyChanged for the property it has just set.
            Assert.Contains("AreAllColumnsVisible", changed);
        }

        [Fact]
        public void ValidationResultsShowGroupsFoldedAndNavigateFromAFinding()
        {
            var entity = Entity(CmEntityType.ConstraintSet);
            // The group conclusion carries no rule, while its one inner finding carries the rule
            // object that navigation should reach.
            var group = new ValidationConclusion(ConclusionKind.Error, default, "Overlapping scopes", null);
            var rule = new object();
            group.InternalConclusions.Add(new ValidationConclusion(ConclusionKind.Error, default, "R1 overlaps R2", rule));
            HostObject.Answer(entity, "GetValidationConclusions", new IValidationConclusion[] { group });
            var navigated = new List<object>();
            HostObject.Answer(entity, "NavigateToRule", a => { navigated.Add(a[0]); return null; });
            var viewModel = new ConstraintSetViewModel { DataObjects = new[] { new ConstraintSetDataObject(entity) } };

            // While folded, only the group row is listed.
            var groupRow = Assert.Single(viewModel.ValidationConclusion);
            Assert.True(groupRow.IsGroup);
            var changed = new List<string>();
            viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Expanding the row rebuilds the ValidationConclusion list and raises its change,
            // which puts the finding after the group row.
            groupRow.IsExpanded = true;
            Assert.Contains("ValidationConclusion", changed);
            var finding = viewModel.ValidationConclusion.Last();
            Assert.Equal("R1 overlaps R2", finding.Description);

            viewModel.CurrentValidationConclusion = groupRow;
            // The group row has no rule, so this first command leaves navigated empty.
            viewModel.NavigateToRuleCommand.Execute(null);
            viewModel.CurrentValidationConclusion = finding;
            viewModel.NavigateToRuleCommand.Execute(null);
            // Only the finding's rule was passed to NavigateToRule.
            Assert.Equal(new[] { rule }, navigated);
        }

        [Fact]
        public void ReloadWarnsOfUnsyncedDataAndItsActionSyncs()
        {
            var entity = Entity(CmEntityType.ConstraintSet);
            HostObject.Answer(entity, "GetIsSyncRequired", true);
            var synced = 0;
            HostObject.Answer(entity, "ExecuteSync", a => { synced++; return null; });
            var viewModel = new ConstraintSetViewModel { DataObjects = new[] { new ConstraintSetDataObject(entity) } };

            // Two reload cycles with sync still required still leave a single warning, not one per
            // cycle.
            viewModel.BeginUpdate();
            viewModel.EndUpdate();
            viewModel.BeginUpdate();
            viewModel.EndUpdate();

            var warning = Assert.Single(viewModel.NotificationMessages);
            Assert.True(viewModel.HaveNotifications);
            // The warning's command calls ExecuteSync on the entity once.
            warning.Command.Execute(null);
            Assert.Equal(1, synced);
        }

        [Fact]
        public void AdvancedPageListsCustomExpressionsAndImportsThroughTheDocument()
        {
            var entity = Entity(CmEntityType.Advanced);
            // One custom scope expression, named Power.
            HostObject.Answer(entity, "GetCustomExpressions", new[] { new ExpressionScopeData("Power", "InNet('VCC')", true, false, false) });
            var imported = 0;
            HostObject.Answer(entity, "ImportCustomScopes", a => { imported++; return null; });
            var viewModel = new AdvancedViewModel { DataObjects = new[] { new AdvancedDataObject(entity) } };

            Assert.Equal("InNet('VCC')", Assert.Single(viewModel.Expressions).Expression);
            // The import command forwards to the entity's ImportCustomScopes.
            viewModel.ImportCustomRulesCommand.Execute(null);
            Assert.Equal(1, imported);
            // A view model with no data objects gives an empty list, not null.
            Assert.Empty(new AdvancedViewModel().Expressions);
        }
    }
}
