using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models.Config;
using BrivoMex.Common.DocumentViews.Models.Profiles;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.ViewModels.Results;
using DXP;
using Utils = BrivoMex.Common.DocumentViews.Models.Config.Utils;
using SCHInterfaces;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// Keeps the results step in line with the charts of the schematic's simulation data document.
    /// A result is one run of an analysis and owns the charts that run made; an unlocked result is
    /// replaced by the next run of its analysis.
    /// </summary>
    public class SimulationResultsUpdater
    {
        private readonly ServerDocumentReference documentReference;
        private readonly Dictionary<SimulationResult, List<string>> resultCharts = new Dictionary<SimulationResult, List<string>>();

        public SimulationResultsUpdater(ServerDocumentReference documentReference)
        {
            this.documentReference = documentReference;
        }

        public SimulationModel SimulationModel { get; set; }
        public AnalysisViewModel AnalysisViewModel { get; set; }
        public SimulationResultsViewModel SimulationResultsViewModel { get; set; }

        private ISchDocument SchDocument =>
            (documentReference.Document as ISCH_DocumentInterface)?.GetIData()
            ?? GlobalConfig.GetLastUsedInSimulationSchDocument(documentReference.Document);

        private List<SimulationResult> Results => SimulationModel?.ResultsStep?.Results ?? new List<SimulationResult>();

        private IChartCollection Charts => GetSdfDocument(SchDocument)?.GetProperty_ChartCollection() as IChartCollection;

        /// <summary>
        /// The simulation data document beside the schematic, of the same name, when it is open.
        /// </summary>
        public static ISDFDocument GetSdfDocument(ISchDocument schDocument)
        {
            var path = schDocument?.GetState_DocumentName();
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return GlobalVars.Client?.GetDocumentByPath(Path.ChangeExtension(path, ".sdf")) as ISDFDocument;
        }

        public void Update()
        {
            SimulationResultsViewModel?.Update();
        }

        /// <summary>
        /// A chart of a result that the postprocessor replaced by a new one stays with the result.
        /// True when the chart was a result's and the new chart is another one.
        /// </summary>
        public bool AddChartToResult(string chartId, string newChartId)
        {
            foreach (var charts in resultCharts.Values)
            {
                int index = charts.IndexOf(chartId);
                if (index >= 0)
                {
                    charts[index] = newChartId;
                    return chartId != newChartId;
                }
            }
            return false;
        }

        /// <summary>
        /// The unlocked result of the analysis goes with its charts, since the run replaces it.
        /// </summary>
        public void BeforeLaunchAnalysis(SimulationResultType resultType, bool hideAllCharts)
        {
            foreach (var result in Results.Where(x => x.Type == resultType && !x.IsLocked).ToList())
            {
                DeleteResult(result);
            }

            if (hideAllCharts)
            {
                foreach (var chart in GetAllCharts())
                {
                    chart.SetProperty_Visible(false);
                }
            }
            Update();
        }

        /// <summary>
        /// The run becomes a result holding the analysis' charts that no other result holds, with
        /// the active profile's settings as its description.
        /// </summary>
        public void AfterLaunchAnalysis(SimulationResultType resultType)
        {
            if (resultType == SimulationResultType.None || SimulationModel == null)
            {
                return;
            }

            var result = new SimulationResult(resultType, Utils.GetResultTypeName(resultType), string.Empty, DateTimeOffset.Now, false);
            result.SetDefaultDescription(SimulationProfileManager.ActiveProfile?.Config);

            var owned = new HashSet<string>(resultCharts.Values.SelectMany(x => x));
            resultCharts[result] = GetAllCharts()
                .Where(x => Utils.GetResultTypeByName(x.GetProperty_Name()) == resultType && !owned.Contains(x.GetProperty_Id()))
                .Select(x => x.GetProperty_Id())
                .ToList();
            Results.Add(result);
            Update();
        }

        public void ShowResult(SimulationResult result)
        {
            var charts = Charts;
            foreach (var chart in GetResultCharts(result))
            {
                chart.SetProperty_Visible(true);
                charts.SetProperty_ActiveChart(chart);
            }
        }

        public void RemoveResult(SimulationResult result)
        {
            if (result.IsLocked)
            {
                return;
            }
            DeleteResult(result);
            Update();
        }

        public void LockResult(SimulationResult result)
        {
            Update();
        }

        /// <summary>
        /// Clears every unlocked result and its charts.
        /// </summary>
        public void ClearSdf()
        {
            foreach (var result in Results.Where(x => !x.IsLocked).ToList())
            {
                DeleteResult(result);
            }
            Update();
        }

        /// <summary>
        /// The chart of that name of the running analysis' newest result, else any chart of that
        /// name.
        /// </summary>
        public IChart GetActiveChart(SimulationResultType resultType, string chartName)
        {
            var newest = Results.Where(x => x.Type == resultType).OrderByDescending(x => x.Date).FirstOrDefault();
            var candidates = newest != null ? GetResultCharts(newest) : Enumerable.Empty<IChart>();
            return candidates.FirstOrDefault(x => x.GetProperty_Name() == chartName)
                ?? GetAllCharts().FirstOrDefault(x => x.GetProperty_Name() == chartName);
        }

        private void DeleteResult(SimulationResult result)
        {
            var charts = Charts;
            foreach (var chart in GetResultCharts(result).ToList())
            {
                charts.DeleteChart(chart);
            }
            resultCharts.Remove(result);
            Results.Remove(result);
        }

        private IEnumerable<IChart> GetResultCharts(SimulationResult result)
        {
            var charts = Charts;
            if (charts == null || !resultCharts.TryGetValue(result, out var ids))
            {
                return Enumerable.Empty<IChart>();
            }
            return ids.Select(charts.GetProperty_ChartById).Where(x => x != null);
        }

        private IEnumerable<IChart> GetAllCharts()
        {
            var charts = Charts;
            int count = charts?.GetProperty_ChartCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                yield return charts.GetProperty_Chart(i);
            }
        }
    }
}
