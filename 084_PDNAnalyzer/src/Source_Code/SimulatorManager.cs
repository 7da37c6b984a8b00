using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PDNA.DataModel;
using PDNA.Services;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Source_Code;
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
