/*
 * Collects report messages and writes the HTML report. The constructor subscribes to the
 * simulator's ResultLoaded event, whose handler creates ImagesHelper for the report folder and
 * refreshes the report settings. ImagesHelper stays null until that event fires, and both Save and
 * Clear depend on it. Save stores the board view state, unpacks the HTML template into a folder
 * named from the simulator name and the current time, and fills each template section in turn. It
 * then writes the page, saves the collected images and the simulation file beside it, and restores
 * the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Melnotro.PCB;

using PDNA.Common;

using DXP;


using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Common;
using PDNAnalyzer.Serialization;
using PDNAnalyzer.Source_Code.Report.Messages;
using PDNAnalyzer.Source_Code.Report.Parts;
using PDNAnalyzer.Source_Code.Report.Utils;
using PDNAnalyzer.WPF;
using PDNAnalyzer.WPF.ViewModel.ResultTables;
using static PDNAnalyzer.Source_Code.WorstCasesHighlighting.Helper;
using PDNAnalyzer.SimulationEngine;

using PDNA.DataModel;
using PDNA.Services;
using PDNAnalyzer.WPF.ViewModel;



namespace PDNAnalyzer.Source_Code.Report
{
    public class SimulationReport
    {
        private const string ReportsCollectionFolderName = "HTMLReport";
        
        public List<SimulationReportMessageBase> Messages { get; private set; }
        private SimulatorManager simulator;

        /// <summary>
        /// True as soon as Save stores the path returned by template extraction, which happens
        /// before the report text is written.
        /// </summary>
        public bool HaveCompletedReport { get { return !string.IsNullOrEmpty(MainReportFileFullPath); } }
        public string MainReportFileFullPath { get; private set; }
        public SimulationReportSettings ReportSettings { get; private set; }
        public ImagesHelper ImagesHelper { get; private set; }
        public ScreenshotsHelper ScreenshotsHelper { get; private set; }

        /// <summary>
        /// Kept as an object, so a report loads where WPF is not there; it is set where the main window is shown.
        /// </summary>
        private object mainUI;
        public WPF.PdnaMainUI MainUI { get { return (WPF.PdnaMainUI)mainUI; } set { mainUI = value; } }
        public MainViewModel MainUIViewModel { get; set; }

        public SimulationReport(SimulatorManager simulator)
        {
            simulator.ResultLoaded += this.Simulator_ResultLoaded;

            ReportSettings = new SimulationReportSettings(simulator);
            this.simulator = simulator;
            this.ScreenshotsHelper = new ScreenshotsHelper(this.simulator);

            Messages = new List<SimulationReportMessageBase>();
            MainReportFileFullPath = null;
        }
        /// <summary>
        /// Runs on every loaded result, so ImagesHelper is replaced by a fresh instance each time
        /// and the images gathered earlier are no longer held by it.
        /// </summary>
        private void Simulator_ResultLoaded(object sender, EventArgs e)
        {
            this.ImagesHelper = new ImagesHelper(this.ScreenshotsHelper, 
                simulator.GetWorkingDirectory() + Path.DirectorySeparatorChar + ReportsCollectionFolderName);
            ReportSettings.RefreshAfterCalculations(simulator);
        }
        
        public void Reinit()
        {
            Clear();
        }

        public void Clear()
        {
            // Messages are disposed before the list is cleared, so any reference kept to them
            // afterwards sees blanked or null content.
            foreach (SimulationReportMessageBase msg in Messages)
            {
                msg.Dispose();
            }

            Messages.Clear();

            if (ImagesHelper != null)
            {
                ImagesHelper.Reset();
            }

            //   Do not clear report settings
        }

        public void Add(SimulationReportMessageBase msg)
        {
            Messages.Add(msg);
        }

        /// <summary>
        /// The as-cast means subclasses of T are included too; the order of Messages is kept.
        /// </summary>
        public List<T> GetAllMessagesByType<T>() where T : SimulationReportMessageBase
        {
            List<T> result = new List<T>();
            foreach (SimulationReportMessageBase msg in Messages)
            {
                T castedMsg = msg as T;
                if (castedMsg != null)
                {
                    result.Add(castedMsg);
                }
            }
            return result;
        }

        /// <summary>
        /// Leaves out T and its subclasses, keeping the order of Messages.
        /// </summary>
        public List<SimulationReportMessageBase> GetAllMessagesExceptType<T>() where T : SimulationReportMessageBase
        {
            List<SimulationReportMessageBase> result = new List<SimulationReportMessageBase>();
            foreach (SimulationReportMessageBase msg in Messages)
            {
                if (!(msg is T))
                {
                    result.Add(msg);
                }
            }
            return result;
        }
        
        public void Save(List<NetworkModel> networksToInclude)
        {
	        // Stored before any section runs; RestoreVisualState at the end puts back the zoom and
	        // highlighting saved here.
	        ScreenshotsHelper.SaveVisualState();

            string solutionTwoPartsName = simulator.Name + "_" + StringUtils.DateTimeToCorrectFilePath(DateTime.Now);
            string reportsCollectionFolderToUse = simulator.GetWorkingDirectory() + Path.AltDirectorySeparatorChar + ReportsCollectionFolderName;
            // Passed by ref, so the extraction can change the folder name; the adjusted value is
            // reused below for the .pdna and Images paths.
            MainReportFileFullPath = ReportUtils.ExtractTemplateArchive(reportsCollectionFolderToUse, ref solutionTwoPartsName, 
                Properties.Resources.HtmlReport);

            string reportText = System.IO.File.ReadAllText(MainReportFileFullPath);
            // Empty template text aborts the save with an exception, and MainReportFileFullPath
            // stays set.
            if (string.IsNullOrEmpty(reportText))
            {
                throw (new Exception("Can not read template archive"));
            }

            // An unnamed simulator is saved as unnamed.pdna. The file goes into the same report
            // folder as the HTML, and the same path is handed to the header section.
            string pdnaFileName = string.IsNullOrEmpty(simulator.Name) ? "unnamed.pdna" : (simulator.Name + ".pdna");
            pdnaFileName = simulator.GetWorkingDirectory() + Path.DirectorySeparatorChar + ReportsCollectionFolderName 
                + Path.DirectorySeparatorChar + solutionTwoPartsName + Path.DirectorySeparatorChar + pdnaFileName;

            SimulationReportPartHeader.Insert(simulator, pdnaFileName, ref reportText);

            ResultTableToHTML.InsertIntoReport(new ResultTableLayerStack(simulator, "LayerStackupTableID"),
                    ref reportText, null, "signature96t0879g09870gj0m_ReportSignature_DesignStackup_TableID",
                    "<!--signature96t0879g09870gj0m_ReportSignature_DesignStackup_TablePlace:-->", ResultTableToHTML.TemplateType.Simple);
            SimulationReportPartArtworkByLayer.Insert(simulator, ref reportText);
            ResultTableToHTML.InsertIntoReport(new ResultTableGlobalSettings(simulator, "GlobalSettingsTableID"),
                ref reportText, null, "signature96t0879g09870gj0m_ReportSignature_GlobalSettings_TableID",
                "<!--signature96t0879g09870gj0m_ReportSignature_GlobalSettings_TablePlace:-->", ResultTableToHTML.TemplateType.Simple);

            SimulationReportPartSystemLevelPowerNetworkResults.Insert(simulator, networksToInclude, ref reportText);
            SimulationReportPartNetworkDetails.Insert(simulator, networksToInclude, ref reportText);
            // Voltage probe and system messages are picked out of Messages by type; Save renders
            // no other message types.
            SimulationReportPartVoltageProbes.Insert(simulator, ref reportText, GetAllMessagesByType<SimulationReportMessageVoltageProbe>());
            SimulationReportPartSystemMessages.Insert(simulator, ref reportText, GetAllMessagesByType<SimulationReportMessageSystem>()); 

            // The HTML is written before the images and the .pdna file, so a failure in those
            // later steps leaves a report page without them.
            File.WriteAllText(MainReportFileFullPath, reportText);

            ImagesHelper.Save(simulator.GetWorkingDirectory() + Path.DirectorySeparatorChar + ReportsCollectionFolderName
                + Path.DirectorySeparatorChar + solutionTwoPartsName + Path.DirectorySeparatorChar + "Images");

	        // save PDNA
	        IPDNASerializtionService serializtionService = new PDNASerializtionService();
	        serializtionService.SaveSimulatorToFile(simulator, pdnaFileName, false);

	        // Reached only when no earlier step throws; otherwise the view keeps its screenshot
	        // state.
	        ScreenshotsHelper.RestoreVisualState();
        }

        public void OpenInFolder()
        {
	        // Does nothing until a Save has set the report path.
	        if (!HaveCompletedReport)
	        {
		        return;
	        }

            ReportUtils.OpenFolderAndSelectItem(MainReportFileFullPath);
        }
       
    }
}
