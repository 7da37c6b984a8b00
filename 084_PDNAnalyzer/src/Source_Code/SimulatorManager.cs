using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PDNA.DataModel;
using PDNA.DataModel.ResultDataModel;
using PDNA.Services;
using PDNAnalyzer.Common;
using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.SimulationEngine;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Report;
using PDNAnalyzer.Source_Code.Report.Messages;
using RT_PCB;
using RT_Workspace;

namespace PDNAnalyzer
{
    /// <summary>
    /// The power networks, regulators and settings of one board's DC analysis.
    /// </summary>
    public class SimulatorManager
    {
        public SimulatorManager(IPCB_Board board)
        {
            Board = board;
            BoardFileName = board?.GetState_FileName();
            BoardInfo = new BoardInfo(board);
            Settings.Visualisation.Simulator = this;
            Report = new SimulationReport(this);
            WorstCasesHighlightingHelper = new Source_Code.WorstCasesHighlighting.Helper(this);
        }

        public IPCB_Board Board { get; }

        public string BoardFileName { get; }

        public BoardInfo BoardInfo { get; }

        public IEnumerable<NetObject> Nets => BoardInfo.Nets;

        public IEnumerable<ComponentObject> Components => BoardInfo.Components;

        public string Name { get; set; }

        public IList<NetworkModel> Networks { get; } = new List<NetworkModel>();

        public IList<VoltageRegulatorModel> VoltageRegulators { get; } = new List<VoltageRegulatorModel>();

        public SimulationSettings Settings { get; set; } = new SimulationSettings();

        /// <summary>
        /// The results of the last simulation; empty before the first.
        /// </summary>
        public SimulationResult SimulateResult { get; private set; } = new SimulationResult();

        public SimulationReport Report { get; }

        public Source_Code.WorstCasesHighlighting.Helper WorstCasesHighlightingHelper { get; }

        /// <summary>
        /// The board's copper layers, top to bottom.
        /// </summary>
        public List<LayerObject> Layers => BoardInfo.Layers;

        /// <summary>
        /// The .pdna file this setup was last loaded from or saved to.
        /// </summary>
        public string CurrentTemplateFile { get; set; }

        /// <summary>
        /// Whether the setup changed since it was loaded or saved; a change is announced.
        /// </summary>
        public bool TemplateModified
        {
            get { return templateModified; }
            set
            {
                if (templateModified == value)
                {
                    return;
                }
                templateModified = value;
                OnTemplateModified?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool templateModified;

        public bool IsRunningSimulation { get; set; }

        public event EventHandler<ProgressChangedEventArgs> SimulationProgressChanged;

        public event EventHandler ResultLoaded;

        public event EventHandler OnTemplateModified;

        /// <summary>
        /// Stops a running simulation and reports it cancelled; with none running, nothing happens.
        /// </summary>
        public void CancelSolver()
        {
            if (!IsRunningSimulation)
            {
                return;
            }
            IsRunningSimulation = false;
            SimulationProgressChanged?.Invoke(this, new ProgressChangedEventArgs { Status = ProgressStatus.Cancelled });
        }

        public IProject Project => PDNAServiceProvider.ADService.GetProjectByDocumentName(BoardFileName);

        /// <summary>
        /// Solves the setup's networks (the DC solver is a stand-in, see stubs/PDNA.Engine). The run is
        /// reported as it goes; when it ends, the results are loaded and a message is kept for the report
        /// for each device that misses its limits.
        /// </summary>
        public void Simulate()
        {
            IsRunningSimulation = true;
            SimulationProgressChanged?.Invoke(this, new ProgressChangedEventArgs { Status = ProgressStatus.StartODB, Message = SimulationConstants.RunSolverMessage });
            SimulationProgressChanged?.Invoke(this, new ProgressChangedEventArgs { Status = ProgressStatus.FinishODB });
            SimulateResult = new DCSolver(this).Solve();
            Report.Clear();
            foreach (CompPinResult result in SimulateResult.NetworkResults.SelectMany(x => x.CompPinModelResults).Where(x => !x.IsPassCritieria()))
            {
                Report.Add(new SimulationReportMessageSystem(MessageClass.Error, ViolationMessage(result)));
            }
            IsRunningSimulation = false;
            ResultLoaded?.Invoke(this, EventArgs.Empty);
            bool passed = SimulateResult.NetworkResults.All(x => x.IsPassCritieria());
            SimulationProgressChanged?.Invoke(this, new ProgressChangedEventArgs
            {
                Status = ProgressStatus.EndSuccessfullly,
                Message = passed ? SimulationConstants.RunSuccessfulMessage : SimulationConstants.RunCompleteWithErrorMessage,
                Percent = 100
            });
        }

        /// <summary>
        /// Drops the results, as after a change of the setup.
        /// </summary>
        public void ClearResult()
        {
            SimulateResult = new SimulationResult();
        }

        private static string ViolationMessage(CompPinResult result)
        {
            switch (result)
            {
                case SourceResult source when !source.IsPassMaxCurrentCriteria():
                    return string.Format(SimulationConstants.SourceCurrentResultErrorMessage, source.ID, source.GetMaxCurrentCriteria(), source.ActualOutputCurrent);
                case SourceResult source when !source.IsPassMaxPinCurrentCriteria():
                    return string.Format(SimulationConstants.SourcePwrPinResultErrorMessage, source.ID, source.GetMaxPinCurrentCriteria(), source.ActualMaxPinCurrent);
                case LoadResult load:
                    return string.Format(SimulationConstants.LoadResultErrorMessage, load.ID, load.GetMinVoltage(), load.ActualVoltage);
                default:
                    return result.ID + ": " + SimulationConstants.FoundViolationMessage;
            }
        }

        /// <summary>
        /// The unit the board shows lengths in.
        /// </summary>
        public TUnit GetBoardUnit()
        {
            return Board != null ? Board.GetState_DisplayUnit() : TUnit.eImperial;
        }

        /// <summary>
        /// Where the analyzer keeps what a run makes, such as reports: a folder beside the board.
        /// </summary>
        public string GetWorkingDirectory()
        {
            return Path.Combine(GetDefaultConfigFolder(), "PDN Analyzer");
        }

        private int meshUpdates;

        /// <summary>
        /// Meshes changed between this and FinalisateAfterMeshesUpdating are shown by one redraw.
        /// </summary>
        public void PrepareToUpdateMeshes()
        {
            meshUpdates++;
        }

        public void FinalisateAfterMeshesUpdating()
        {
            if (meshUpdates > 0 && --meshUpdates == 0)
            {
                Board?.GraphicalView_ZoomRedraw();
            }
        }

        public void ClearMeshDisplay()
        {
            Board?.ClearMeshes();
        }

        /// <summary>
        /// Draws the result's copper over the board when results are shown over it.
        /// </summary>
        public void RedrawMesh()
        {
            if (Board == null || Settings.Visualisation.CurrentOverlayMode != VisualisationSettings.OverlayMode.Enabled)
            {
                return;
            }
            foreach (JsonResultChild child in SimulateResult.JsonResult.Children)
            {
                var mesh = new JsonColorLegend { Name = child.Net };
                foreach (double[] vertex in child.Vertices)
                {
                    mesh.Vertices.Add(vertex.Select(x => (int)x).ToList());
                    mesh.Colors.Add(0x808080);
                }
                foreach (int[] patch in child.Patches)
                {
                    mesh.Patches.Add(patch.ToList());
                }
                Board.AddMesh(mesh.ToJsonString());
            }
        }

        /// <summary>
        /// The board's net of that name, or null.
        /// </summary>
        public NetObject GetNetObject(string name)
        {
            return Nets.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// The folder of the board, where setups are saved unless the project remembers another.
        /// </summary>
        public string GetDefaultConfigFolder()
        {
            return string.IsNullOrEmpty(BoardFileName) ? "" : Path.GetDirectoryName(BoardFileName);
        }
    }
}
