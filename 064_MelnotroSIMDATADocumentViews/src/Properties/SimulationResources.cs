namespace Simulation.Common.DocumentViews.Properties
{
	/// <summary>
	/// The simulation dashboard's display texts.
	/// </summary>
	internal static class Resources
	{
		internal static string PanelDisplayName => "Simulation Dashboard";
	}
}
