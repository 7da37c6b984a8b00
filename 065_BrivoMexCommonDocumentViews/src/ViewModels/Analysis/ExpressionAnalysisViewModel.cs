/*
 * Base for analyses that plot output expressions. Expressions is the model's own list, and
 * OutputExpressions holds one row per entry in the same order. Adding or removing changes both
 * lists at matching indices, recomputes the plot choices offered to every row and reports the
 * change to the owning analysis.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// An analysis whose results are plotted from output expressions.
    /// </summary>
    public abstract class ExpressionAnalysisViewModel : AnalysisTypeViewModel
    {
        private const uint DefaultColor = 0x808080;

        protected ExpressionAnalysisViewModel(AnalysisViewModel owner, SimulationResultType resultType, List<OutputExpression> expressions)
            : base(owner, resultType)
        {
            // The list is kept, not copied, so edits here change the model directly.
            Expressions = expressions;
            AddOutputExpressionCommand = new SimpleCommand(AddOutputExpression);
        }

        public List<OutputExpression> Expressions { get; }

        public ObservableCollectionEx<OutputExpressionViewModel> OutputExpressions { get; } = new ObservableCollectionEx<OutputExpressionViewModel>();

        public ICommand AddOutputExpressionCommand { get; }

        public override void Refresh()
        {
            using (OutputExpressions.DeclareSuppressChangeEventsBlock())
            {
                OutputExpressions.Clear();
                OutputExpressions.AddRange(Expressions.Select(x => new OutputExpressionViewModel(x, this)));
            }
            // Plot choices are set after the rows are rebuilt, since UpdateTotalPlots only updates
            // rows already in OutputExpressions.
            UpdateTotalPlots();
        }

        /// <summary>
        /// A new expression goes after the one being edited, on its plot, or else at the end.
        /// </summary>
        private void AddOutputExpression()
        {
            var active = Owner.ActiveOutputExpression;
            int index = active != null ? OutputExpressions.IndexOf(active) : -1;
            var model = new OutputExpression(string.Empty, string.Empty, string.Empty, string.Empty, active?.Plot ?? 0, 0, DefaultColor);
            var viewModel = new OutputExpressionViewModel(model, this);
            if (index < 0)
            {
                Expressions.Add(model);
                OutputExpressions.Add(viewModel);
            }
            else
            {
                // Inserting at the same index in both lists relies on them staying in the same
                // order.
                Expressions.Insert(index + 1, model);
                OutputExpressions.Insert(index + 1, viewModel);
            }

            Owner.LastAddedOutputExpression = viewModel;
            UpdateTotalPlots();
            Owner.OnChanged();
        }

        public void RemoveOutputExpression(OutputExpressionViewModel viewModel)
        {
            Expressions.Remove(viewModel.Model);
            OutputExpressions.Remove(viewModel);
            UpdateTotalPlots();
            Owner.OnChanged();
        }

        /// <summary>
        /// Each expression can go on any used plot or on one new plot after them.
        /// </summary>
        public void UpdateTotalPlots()
        {
            // With plots 0 and 1 in use the maximum is 1, giving 3 choices: 0, 1 and a new plot 2.
            // With no expressions only plot 0 is offered.
            int totalPlots = Expressions.Count == 0 ? 1 : Expressions.Max(x => x.Plot) + 2;
            foreach (var expression in OutputExpressions)
            {
                expression.SetTotalPlots(totalPlots);
            }
        }

        /// <summary>
        /// Counts plots up to the highest one used, so expressions on plots 0 and 3 give 4. With no
        /// expressions it is 0, and TotalAxes works the same way.
        /// </summary>
        public int TotalPlots => Expressions.Count == 0 ? 0 : Expressions.Max(x => x.Plot) + 1;

        public int TotalAxes => Expressions.Count == 0 ? 0 : Expressions.Max(x => x.Axis) + 1;

        internal void OnExpressionChanged() => Owner.OnChanged();

        internal AnalysisViewModel Analysis => Owner;
    }
}
