/*
 * Exercises EditCustomScopeViewModel, the editor for named expression scopes, and the column band
 * view models. Each test builds scopes with Scope and answers dialogs through QueryDialogs. It
 * then checks which scopes the editor reports as new, removed or changed, and whether commit is
 * enabled. The last tests cover how the search box and column visibility react.
 */
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.ViewModels.Advanced;
using Melnotro.ConstraintsManager.UI.ViewModels.GridColumns;
using Xunit;

namespace Simulation.Tests
{
    public class CustomScopesEditorTests
    {
        /// <summary>The PCB editor's query helper, answering as a user would.</summary>
        private class QueryDialogs : IDialogsProvider
        {
            public string Answer;

            /// <summary>
            /// Records the expression the helper was opened with, so a test can check what the
            /// editor passed in.
            /// </summary>
            public string Shown;

            public bool OpenExpressionHelper(string expression, out string result)
            {
                Shown = expression;
                result = Answer;
                return Answer != null;
            }

            public bool OpenExpressionBuilder(out string result)
            {
                result = Answer;
                return Answer != null;
            }

            public bool ShowConfirmDialog(string message, string caption) => Answer != null;
        }

        /// <summary>
        /// The third and fourth ExpressionScopeData arguments take opposite values from isDefault,
        /// so a default scope has the third false and the fourth true. The named-expression flag is
        /// always set.
        /// </summary>
        private static AdvancedScopeExpressionModel Scope(string name, string expression, bool isDefault = false) =>
            new AdvancedScopeExpressionModel(new ExpressionScopeData(name, expression, !isDefault, isDefault, false) { IsNamedExpression = true }, null);

        [Fact]
        public void EditsAreCommittedAsNewRemovedAndChangedScopes()
        {
            var power = Scope("Power", "InNetClass('Power')");
            var signals = Scope("custom scope_1", "IsNet");
            var editor = new EditCustomScopeViewModel(new[] { power, signals }, new QueryDialogs(), null, null);
            // Nothing has been edited yet, so commit stays off.
            Assert.False(editor.CanCommitChanged);

            // The two adds are expected to be named Custom Scope_2 and Custom Scope_3, following
            // the existing custom scope_1, and each starts with the expression All.
            editor.AddExpressionCommand.Execute(null);
            editor.AddExpressionCommand.Execute(null);
            power.Expression = "InNetClass('Supplies')";
            editor.CurrentItem = signals;
            // Removal acts on CurrentItem, so signals is selected first.
            editor.RemoveExpressionCommand.Execute(null);

            Assert.True(editor.CanCommitChanged);
            Assert.Equal(new[] { "Custom Scope_2", "Custom Scope_3" }, editor.GetNewScopeExpressions().Select(x => x.Name));
            Assert.All(editor.GetNewScopeExpressions(), x => Assert.Equal("All", x.Expression));
            Assert.Same(signals, editor.GetRemovedScopeExpressions().Single());
            // Power is the only scope reported as changed.
            Assert.Same(power, editor.GetChangedScopeExpressions().Single());
        }

        [Fact]
        public void ScopeAddedThenRemovedIsNoLongerNew()
        {
            var editor = new EditCustomScopeViewModel(Enumerable.Empty<AdvancedScopeExpressionModel>(), new QueryDialogs(), null, null);
            var added = Scope("Board", "All");

            // No CurrentItem is set before removing, yet the added scope is the one removed, so
            // adding is expected to make it current.
            editor.AddExpression(added);
            editor.RemoveExpressionCommand.Execute(null);

            // A scope added and then removed in one session is dropped from the new list but is
            // still reported as removed.
            Assert.Empty(editor.GetNewScopeExpressions());
            Assert.Empty(editor.Items);
            Assert.Same(added, editor.GetRemovedScopeExpressions().Single());
        }

        [Fact]
        public void DefaultScopeCannotBeRemoved()
        {
            var all = Scope("All", "All", isDefault: true);
            var editor = new EditCustomScopeViewModel(new[] { all }, new QueryDialogs(), null, null) { CurrentItem = all };

            // The default flag set through Scope's isDefault argument keeps the remove command
            // disabled.
            Assert.False(editor.RemoveExpressionCommand.CanExecute(null));
        }

        [Fact]
        public void QueryHelperChangesTheExpressionOnlyWhenAccepted()
        {
            var power = Scope("Power", "IsNet");
            var dialogs = new QueryDialogs();
            var editor = new EditCustomScopeViewModel(new[] { power }, dialogs, null, null) { CurrentItem = power };

            // Answer is still null, so the helper counts as cancelled: it was shown the current
            // expression, but nothing changes and commit stays off.
            editor.OpenQueryHelperCommand.Execute(null);
            Assert.Equal("IsNet", dialogs.Shown);
            Assert.Equal("IsNet", power.Expression);
            Assert.False(editor.CanCommitChanged);

            dialogs.Answer = "IsNet And OnTop";
            editor.OpenQueryHelperCommand.Execute(null);
            Assert.Equal("IsNet And OnTop", power.Expression);
            Assert.True(editor.CanCommitChanged);

            // With no scope selected, neither query dialog changes anything.
            editor.CurrentItem = null;
            editor.OpenQueryHelperCommand.Execute(null);
            editor.OpenQueryBuilderCommand.Execute(null);
            Assert.Equal("IsNet And OnTop", power.Expression);
        }

        [Fact]
        public void SearchBoxStaysOpenWhileItFilters()
        {
            var editor = new EditCustomScopeViewModel(Enumerable.Empty<AdvancedScopeExpressionModel>(), new QueryDialogs(), null, null);
            int searches = 0;
            editor.SearchStringChanged += (s, e) => searches++;

            // The box is opened, text is typed, then the show command runs again. The box stays
            // visible, and only the typed text raises SearchStringChanged, once.
            editor.ShowSearchStringCommand.Execute(null);
            editor.SearchString = "pow";
            editor.ShowSearchStringCommand.Execute(null);

            Assert.True(editor.IsSearchVisible);
            Assert.Equal(1, searches);
        }

        [Fact]
        public void HidingABandHidesEveryColumnBelowIt()
        {
            var width = new ColumnViewModel("Width", "Min", "Min", true, 0);
            var clearance = new ColumnViewModel("Clearance", "Gap", "Gap", true, 1);
            var inner = new ColumnBandViewModel("Clearance", "Clearance", true, 1, new[] { clearance });
            var rules = new ColumnBandViewModel("Rules", "Rules", true, 0, new[] { new ColumnBandViewModel("Width", "Width", true, 0, new[] { width }), inner });

            // Hiding the outer band reaches columns two levels down, through the inner Width and
            // Clearance bands.
            rules.IsVisible = false;

            Assert.False(width.IsVisible);
            Assert.False(clearance.IsVisible);
            // Both the Id and the bound property path are built from the band name, Clearance, and
            // the column name, Gap.
            Assert.Equal("Clearance|Gap", clearance.Id);
            Assert.Equal("Presenter.Clearance.GapDisplayValue", clearance.FieldPropertyName);
        }
    }
}
