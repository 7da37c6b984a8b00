using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using PDNAnalyzer.Data;
using PDNAnalyzer.Implementation.View;
using PDNAnalyzer.Interfaces.View;
using PDNAnalyzer.Source_Code;
using Melnotro.PCB;
using PDNA.DataModel;
using CSharpPlugin;
using PDNAnalyzer.Common;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace PDNAnalyzer.Implementation.Controllers
{
    class SimulatorController
    {
        #region events
        public delegate void MainViewUpdatedEventHandler(
            object sender, ViewUpdatedEventArgs e);

        public event MainViewUpdatedEventHandler MainViewUpdated;
        #endregion

        private MainView mainView;
        private SimulatorManager simulator;
        private Dictionary<ILoadModelView, CompPinModel> viewToLoadMap = new Dictionary<ILoadModelView, CompPinModel>();

        public SimulatorController(MainView mainView, SimulatorManager simulator)
        {
            mainView.SimulatorController = this;
            this.mainView = mainView;
            this.simulator = simulator;

            // Removing before adding keeps this instance's progress handler attached once.
            simulator.SimulationProgressChanged -= this.Simulator_SimulationProgressChanged;
            simulator.SimulationProgressChanged += this.Simulator_SimulationProgressChanged;
            simulator.ResultLoaded += Simulator_ResultLoaded;

            simulator.OnTemplateModified += Simulator_OnTemplateModified;
        }

        /// <summary>
        /// Shows the template file name without its extension, with " *" added when the file exists
        /// and has unsaved changes; board.cfg shows as "board *". An empty name shows "Recent
        /// configs". The recent list is read only when a project is set.
        /// </summary>
        private void UpdateTemplateConfig()
        {
            mainView.CurrentTemplate = Path.GetFileNameWithoutExtension(simulator.CurrentTemplateFile);
            if (File.Exists(simulator.CurrentTemplateFile) && simulator.TemplateModified)
            {
                mainView.CurrentTemplate = string.Format("{0} *", Path.GetFileNameWithoutExtension(simulator.CurrentTemplateFile));
            }
            if (string.IsNullOrEmpty(mainView.CurrentTemplate))
            {
                mainView.CurrentTemplate = "Recent configs";
            }

            if (simulator.Project != null)
            {
                var projectSetting = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(simulator.Project.DM_ProjectFullPath());
                mainView.SetMostRecentTemplate(projectSetting.RecentConfigList);
            }
        }

        private void Simulator_OnTemplateModified(object sender, EventArgs e)
        {
            UpdateTemplateConfig();
        }


        public void Reload()
        {

        }


        public void HandleSelectSrcPowerNet(INetNameView netNameView)
        {
        }

        public void HandleSelectLoadPowerNet(INetNameView netNameView)
        {
        }

        public void HandleSelectGroundNet(INetNameView netNameView)
        {
        }

        public void HandleEditPassives(IComponentView componentView)
        {
        }

        public void HandleLoadConfig()
        {
        }

        internal void HandleLoadConfig(string path)
        {
        }

        public void HandleSaveConfig()
        {
            LoadSaveUtils.SaveSimulatorManagerToFile(simulator, false);
        }

        public void HandleSaveAsConfig()
        {
            // Save As can change the current template file, so the shown name and the recent list
            // are refreshed afterwards.
            LoadSaveUtils.SaveSimulatorManagerToFile(simulator, true);
            UpdateTemplateConfig();
        }

        private void ClearResultIfNecessary()
        {
        }

        public void HandleSimulate()
        {
        }

        /// <summary>
        /// Errors from cancelling are shown to the user and not rethrown.
        /// </summary>
        public void HandleCancelSimulate()
        {
            try
            {
                simulator.CancelSolver();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public bool IsRunning()
        {
            return simulator.IsRunningSimulation;
        }

        /// <summary>
        /// Updates go through mainView.Invoke so they run on the view's thread. The message and
        /// green colour are set before the status branch, so on EndFailed that text turns orange.
        /// </summary>
        private void Simulator_SimulationProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
            mainView.Invoke(new MethodInvoker(
                                () =>
                                    {
                                        if (!string.IsNullOrEmpty(e.Message))
                                        {
                                            mainView.StatusText = e.Message;
                                            mainView.StatusTextColor = Color.Green;
                                        }

                                        // Cancelling is allowed only from FinishODB onward;
                                        // StartODB only disables starting a new run.
                                        if (e.Status == ProgressStatus.StartODB)
                                        {
                                            mainView.EnableSimulator = false;
                                        }
                                        else if (e.Status == ProgressStatus.FinishODB)
                                        {
                                            mainView.SetAllowCancel(true);
                                        }
                                        else if (e.Status == ProgressStatus.Cancelled)
                                        {
                                            mainView.EnableSimulator = true;
                                            mainView.StatusText = SimulationConstants.SimulateReadyMessage;
                                        } else if (e.Status == ProgressStatus.EndFailed)
                                        {
                                            mainView.StatusTextColor = Color.Orange;
                                        } else if (e.Status == ProgressStatus.EndSuccessfullly)
                                        {
                                            Commands.ShowResultView();
                                        }

                                        // This runs after the status branch. Whenever the
                                        // simulator reports it is not running, the busy indicator
                                        // is hidden and the simulator is enabled again, whatever
                                        // the status.
                                        mainView.BusyIndicatorVisible = IsRunning();
                                        if (!IsRunning())
                                        {
                                            mainView.EnableSimulator = true;
                                        }
                                        
                                    }));
        }

        private void UpdateResultInMainView()
        {
        }

        #region event handler

        private void Simulator_ResultLoaded(
            object sender, EventArgs e)
        {
            mainView.Invoke(new MethodInvoker(
                                () =>
                                    {
                                        UpdateResultInMainView();
                                    }));
        }
        #endregion

        #region Models Parameter Adj

        public void HandleEditSource(ISourceModelView sourceView)
        {
        }

        public void HandleEditLoad(ILoadModelView loadView)
        {
        }

        public void HandleAddLoad()
        {
        }
        #endregion


        /// <summary>
        /// Update the main UI view.
        /// </summary>
        /// <param name="valid">Indicates whether the simulator can be started.</param>
        private void UpdateMainView(bool valid, string status)
        {
            mainView.EnableSimulator = valid;
            mainView.BusyIndicatorVisible = false;
            mainView.StatusText = status;
            mainView.UpdateView();
        }

        /// <summary>
        /// The view is updated before MainViewUpdated is raised, so listeners see the new state.
        /// </summary>
        private void NotifyViewUpdated(bool valid, string status)
        {
            UpdateMainView(valid, status);
            if (MainViewUpdated != null)
            {
                MainViewUpdated(this, new ViewUpdatedEventArgs{Valid = valid, Status = status});
            }
        }

        internal void HandleDeleteSourceView(ISourceModelView sourceModelView)
        {
        }

        internal void HandleDeleteLoadView(ILoadModelView loadModelView)
        {
        }

        internal void HandleResetAll()
        {
        }

        internal void HandleEditConductivity()
        {
        }

        internal void HandleEditViaWallThickness()
        {
        }

        private void UpdateViaWallThicknessView()
        {
        }
    }

    /// <summary>
    /// Carries whether the simulator can start and the status text shown with it.
    /// </summary>
    class ViewUpdatedEventArgs : EventArgs
    {
        public bool Valid { get; set; }

        public string Status { get; set; }
    }
}
