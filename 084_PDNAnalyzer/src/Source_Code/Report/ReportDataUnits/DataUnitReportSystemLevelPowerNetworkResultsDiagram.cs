/*
 * Takes a screenshot of the system-level diagram: it selects the current simulator node, refreshes
 * the layout, captures the canvas, then restores the previous selection with another layout
 * refresh. The callback runs only when a screenshot description came back, and it receives the
 * fixed name "System-Level Diagram".
 */
using System;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportSystemLevelPowerNetworkResultsDiagram
    {
        static public void GetDiagramm(SimulatorManager simulator, Action<ImagesHelper.ImageDescription, string> onDiagrammGetting)
        {
            var prevSelectedItem = simulator.Report.MainUIViewModel.SelectedNode;
            simulator.Report.MainUIViewModel.SelectedNode = simulator.Report.MainUIViewModel.CurrentSimulator;
            // The layout is refreshed after the selection changes so that the canvas shows the
            // newly selected node before the capture.
            simulator.Report.MainUI.GetMainContent()?.UpdateLayout();

            var screenshotSource = simulator.Report.MainUI.GetCanvas();
            const string screenshotName = "System-Level Diagram";
            var description = simulator.Report.ImagesHelper.MakeScreenshotFromCanvas(screenshotSource, screenshotName, null);

            simulator.Report.MainUIViewModel.SelectedNode = prevSelectedItem;
            simulator.Report.MainUI.GetMainContent()?.UpdateLayout();

            if (description == null)
                return;
            onDiagrammGetting.Invoke(description, screenshotName);
        }
    }
}
