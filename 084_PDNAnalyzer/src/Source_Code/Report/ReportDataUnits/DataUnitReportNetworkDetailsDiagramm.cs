using PDNA.Common;
using System;
using System.Linq;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportNetworkDetailsDiagramm
    {
        /// <summary>
        /// The diagram comes from the live UI: the network's node is selected, the layout is
        /// refreshed, a screenshot is taken, and the previous selection is then put back.
        /// </summary>
        static public void GetDiagramm(SimulatorManager simulator, PDNA.DataModel.NetworkModel network, Action<ImagesHelper.ImageDescription> onDiagrammGetting)
        {
            var prevSelectedItem = simulator.Report.MainUIViewModel.SelectedNode;
            //Fallback if we've used global VM instead of per schematics view
            var workVM = simulator.Report.MainUIViewModel.CurrentSimulator.Networks.First(n => n.Model == network);
            simulator.Report.MainUIViewModel.SelectedNode = workVM;
            // UpdateLayout makes the canvas show the newly selected node before the screenshot is
            // taken.
            simulator.Report.MainUI.GetMainContent()?.UpdateLayout();

            var screenshotSource = simulator.Report.MainUI.GetCanvas();
            var description = simulator.Report.ImagesHelper.MakeScreenshotFromCanvas(screenshotSource, network.Name, network.Name);

            simulator.Report.MainUIViewModel.SelectedNode = prevSelectedItem;
            simulator.Report.MainUI.GetMainContent()?.UpdateLayout();

            // Unlike the system-level diagram, a null description is still passed on to the
            // callback.
            onDiagrammGetting(description);
        }
    }
}
