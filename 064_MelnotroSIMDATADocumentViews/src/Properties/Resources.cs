/*
 * Fixed English display texts for the add-measurement window: its plot and histogram titles and
 * its new-plot and new-axis items.
 */
namespace Melnotro.SimData.DocumentViews.Properties
{
	/// <summary>
	/// The part's display texts.
	/// </summary>
	internal static class Resources
	{
		internal static string AddMeasHistoWindow_Title_Plot => "Add Measurement Plot";
		internal static string AddMeasHistoWindow_Title_Histogram => "Add Measurement Histogram";
		internal static string AddMeasHistoWindow_Item_NewPlot => "New Plot";
		internal static string AddMeasHistoWindow_Item_NewAxis => "New Axis";
	}
}
