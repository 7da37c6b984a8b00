/*
 * Maps a chart id to the output-expression list of the DC sweep, AC sweep or transient setup, and
 * then edits that list. It finds the list by reading the chart's name from the chart collection of
 * the schematic's SDF document. Expressions can be added, updated or removed, plots can be
 * renumbered, and histogram, measurement-plot and sensitivity infos are attached and tagged with
 * the chart id. An expression is found by its Y expression together with its X expression, where a
 * null X counts as empty. SimulationModel must be set first; without it no list is found and every
 * call leaves the data unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Config;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using DXP;
using Utils = BrivoMex.Common.DocumentViews.Models.Config.Utils;
using SCHInterfaces;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// Carries the edits made on a chart of the simulation data document back into the output
    /// expressions of the analysis that made the chart, so the next run shows them again.
    /// </summary>
    public class PostprocessorExpressionsUpdater
    {
        /// <summary>
        /// Used only to reach the document whose schematic, and through it the SDF document, holds
        /// the charts.
        /// </summary>
        private readonly ServerDocumentReference documentReference;

        public PostprocessorExpressionsUpdater(IRepository repository, ServerDocumentReference documentReference)
        {
            this.documentReference = documentReference;
        }

        /// <summary>
        /// Owner of the analysis setup whose output expressions are edited; it is null until a
        /// caller assigns it.
        /// </summary>
        public SimulationModel SimulationModel { get; set; }
        /// <summary>
        /// Refreshed after each expression or plot edit, when set; the measurement and
        /// chart-removal methods don't refresh it.
        /// </summary>
        public AnalysisViewModel AnalysisViewModel { get; set; }

        /// <summary>
        /// Uses the referenced document's own schematic data when it is a schematic, and otherwise
        /// the schematic last used in simulation for that document.
        /// </summary>
        private ISchDocument SchDocument =>
            (documentReference.Document as ISCH_DocumentInterface)?.GetIData()
            ?? GlobalConfig.GetLastUsedInSimulationSchDocument(documentReference.Document);

        public void AddExpression(string chartId, TExpressionData expressionData, IMeasurementInfo measurementData)
        {
            var expressions = GetOutputExpressions(chartId, out _);
            if (expressions == null)
            {
                return;
            }
            // All seven displayed fields are copied from the edited data into a new entry, which
            // is appended at the end of the list.
            var expression = new OutputExpression(expressionData.ExpressionX, expressionData.ExpressionY, expressionData.Name, expressionData.Units, expressionData.Plot, expressionData.Axis, expressionData.Color);
            // Builds the measurements from measurementData; a null measurementData leaves the new
            // expression with none.
            SetMeasurements(expression, measurementData);
            expressions.Add(expression);
            AnalysisViewModel?.Refresh();
        }

        public void SetExpression(string chartId, TExpressionData oldExpressionData, TExpressionData newExpressionData, IMeasurementInfo oldMeasurementData, IMeasurementInfo newMeasurementData)
        {
            var expressions = GetOutputExpressions(chartId, out _);
            // The entry is looked up by the old data's X and Y, and only the first match is
            // changed; a later entry with the same X and Y keeps its values.
            var expression = expressions?.FirstOrDefault(x => Matches(x, oldExpressionData));
            if (expression == null)
            {
                return;
            }
            // Every field is overwritten, X and Y included, so later lookups must use the new
            // data.
            expression.ExpressionX = newExpressionData.ExpressionX;
            expression.ExpressionY = newExpressionData.ExpressionY;
            expression.Name = newExpressionData.Name;
            expression.Units = newExpressionData.Units;
            expression.Plot = newExpressionData.Plot;
            expression.Axis = newExpressionData.Axis;
            expression.Color = newExpressionData.Color;
            // Replaces all earlier measurements of the expression, rather than merging with them.
            SetMeasurements(expression, newMeasurementData);
            AnalysisViewModel?.Refresh();
        }

        public void RemoveExpression(string chartId, TExpressionData expressionData, IMeasurementInfo measurementData)
        {
            var expressions = GetOutputExpressions(chartId, out _);
            var expression = expressions?.FirstOrDefault(x => Matches(x, expressionData));
            if (expression != null)
            {
                expressions.Remove(expression);
                AnalysisViewModel?.Refresh();
            }
        }

        /// <summary>
        /// The plot moves from one place to another; the plots between shift by one.
        /// </summary>
        public void MovePlot(string chartId, int from, int to)
        {
            var expressions = GetOutputExpressions(chartId, out _);
            // Moving a plot onto itself would change nothing, so it is skipped without a refresh.
            if (expressions == null || from == to)
            {
                return;
            }
            foreach (var expression in expressions)
            {
                // The else-if chain keeps the moved plot from being shifted again. From 1 to 3:
                // plot 1 becomes 3, plots 2 and 3 become 1 and 2, and plots 0 and 4 stay. From 3
                // to 1: plot 3 becomes 1, and plots 1 and 2 become 2 and 3.
                if (expression.Plot == from)
                {
                    expression.Plot = to;
                }
                else if (from < to && expression.Plot > from && expression.Plot <= to)
                {
                    expression.Plot--;
                }
                else if (from > to && expression.Plot >= to && expression.Plot < from)
                {
                    expression.Plot++;
                }
            }
            AnalysisViewModel?.Refresh();
        }

        /// <summary>
        /// The plot's expressions go; the later plots move up by one.
        /// </summary>
        public void RemovePlot(string chartId, int index)
        {
            var expressions = GetOutputExpressions(chartId, out _);
            if (expressions == null)
            {
                return;
            }
            // Removal comes before the shift, so deleted entries are never renumbered. Removing
            // index 1 from plots 0, 1, 2, 3 leaves 0, 1, 2, where old 2 became 1 and old 3 became
            // 2.
            expressions.RemoveAll(x => x.Plot == index);
            foreach (var expression in expressions.Where(x => x.Plot > index))
            {
                expression.Plot--;
            }
            AnalysisViewModel?.Refresh();
        }

        /// <summary>
        /// exprNum is the index of the expression the histogram measures, -1 when the chart's
        /// analysis keeps no output expressions or has no such expression.
        /// </summary>
        public void AddMeasurementHistogram(string chartId, bool isNewChart, TExpressionData expressionData, IMeasurementInfo measurementData, MeasurementHistoInfo histoInfo, out int exprNum, out SimulationResultType resultType)
        {
            var expressions = FindExpression(chartId, expressionData, out exprNum, out resultType);
            if (exprNum == -1)
            {
                return;
            }
            // A new chart clears the histogram infos of every expression in this analysis, not
            // only the matched one, whatever chart they were tagged with.
            if (isNewChart)
            {
                expressions.ForEach(x => x.MeasHistoInfoList.Clear());
            }
            // The chart id tag is what lets RemoveChart drop this entry later.
            histoInfo.ChartId = chartId;
            expressions[exprNum].MeasHistoInfoList.Add(histoInfo);
        }

        public void AddMeasurementPlot(string chartId, bool isNewChart, TExpressionData expressionData, IMeasurementInfo measurementData, MeasurementPlotInfo plotInfo, out int exprNum, out SimulationResultType resultType)
        {
            var expressions = FindExpression(chartId, expressionData, out exprNum, out resultType);
            if (exprNum == -1)
            {
                return;
            }
            if (isNewChart)
            {
                expressions.ForEach(x => x.MeasPlotInfoList.Clear());
            }
            plotInfo.ChartId = chartId;
            expressions[exprNum].MeasPlotInfoList.Add(plotInfo);
        }

        public void AddMeasurementSensitivity(string chartId, TExpressionData expressionData, IMeasurementInfo measurementData, MeasurementSensInfo sensInfo)
        {
            var expressions = FindExpression(chartId, expressionData, out int exprNum, out _);
            if (exprNum == -1)
            {
                return;
            }
            sensInfo.ChartId = chartId;
            // An expression holds a single sensitivity info, so a new one replaces the previous
            // one.
            expressions[exprNum].MeasSensInfo = sensInfo;
        }

        public void RemoveSensitivityChart(string chartId)
        {
            // Searches the DC, AC and transient lists together, because the analysis of a deleted
            // chart may no longer be known.
            foreach (var expression in GetAllOutputExpressions().Where(x => x.MeasSensInfo?.ChartId == chartId))
            {
                expression.MeasSensInfo = null;
            }
        }

        /// <summary>
        /// Drops the histograms and measurement plots that were shown on the chart.
        /// </summary>
        public void RemoveChart(string chartId)
        {
            foreach (var expression in GetAllOutputExpressions())
            {
                // Sensitivity infos are left in place here; RemoveSensitivityChart clears those.
                expression.MeasHistoInfoList.RemoveAll(x => x.ChartId == chartId);
                expression.MeasPlotInfoList.RemoveAll(x => x.ChartId == chartId);
            }
        }

        private List<OutputExpression> FindExpression(string chartId, TExpressionData expressionData, out int exprNum, out SimulationResultType resultType)
        {
            var expressions = GetOutputExpressions(chartId, out resultType);
            // FindIndex gives -1 when nothing matches, and a null list also maps to -1, so callers
            // need only check exprNum.
            exprNum = expressions?.FindIndex(x => Matches(x, expressionData)) ?? -1;
            return expressions;
        }

        private static bool Matches(OutputExpression expression, TExpressionData data)
        {
            // Y is compared exactly and case-sensitively. A null X and an empty X are treated as
            // equal, so "" on one side matches null on the other.
            return expression.ExpressionY == data.ExpressionY && (expression.ExpressionX ?? string.Empty) == (data.ExpressionX ?? string.Empty);
        }

        private static void SetMeasurements(OutputExpression expression, IMeasurementInfo measurementData)
        {
            expression.Measurements.Clear();
            // Each measurement copies its name, its type and all its parameters, indexed by
            // measurement i and parameter j.
            int count = measurementData?.GetMeasurementCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                var measurement = new Measurement(measurementData.GetMeasurementName(i), measurementData.GetMeasurementType(i));
                for (int j = 0; j < measurementData.GetParameterCount(i); j++)
                {
                    measurement.Parameters.Add(new MeasurementParameter(measurementData.GetParameterName(i, j), measurementData.GetParameterValue(i, j)));
                }
                expression.Measurements.Add(measurement);
            }
        }

        /// <summary>
        /// The output expressions of the analysis whose chart it is; null for the operating point,
        /// which has none, and for a chart that is not found.
        /// </summary>
        private List<OutputExpression> GetOutputExpressions(string chartId, out SimulationResultType resultType)
        {
            // A missing schematic, SDF document, chart collection or chart makes the chart null,
            // and its name is then passed on as null.
            var chart = (SimulationResultsUpdater.GetSdfDocument(SchDocument)?.GetProperty_ChartCollection() as IChartCollection)?.GetProperty_ChartById(chartId);
            // The analysis is chosen by the chart's name, not by the id.
            resultType = Utils.GetResultTypeByName(chart?.GetProperty_Name());
            var setup = SimulationModel?.AnalysisSetupStep;
            switch (resultType)
            {
                case SimulationResultType.DCSweep:
                    return setup?.DcSweep.OutputExpressions;
                case SimulationResultType.ACSweep:
                    return setup?.AcSweep.OutputExpressions;
                case SimulationResultType.Transient:
                    return setup?.Transient.OutputExpressions;
                // The operating point and any other result type have no expression list here, so
                // callers get null.
                default:
                    return null;
            }
        }

        private IEnumerable<OutputExpression> GetAllOutputExpressions()
        {
            var setup = SimulationModel?.AnalysisSetupStep;
            if (setup == null)
            {
                return Enumerable.Empty<OutputExpression>();
            }
            // Concat is lazy, so the lists are read while the caller enumerates; callers change
            // only members of each expression, never the lists themselves.
            return setup.DcSweep.OutputExpressions.Concat(setup.AcSweep.OutputExpressions).Concat(setup.Transient.OutputExpressions);
        }
    }
}
