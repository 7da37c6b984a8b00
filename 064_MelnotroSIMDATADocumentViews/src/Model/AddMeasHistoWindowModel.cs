using Melnotro.SimData.DocumentViews.ViewModels;
using System.Collections.Generic;

namespace Melnotro.SimData.DocumentViews.Model
{
	/// <summary>
	/// The choices of the add-measurement window: where the new plot or histogram goes and which
	/// parameters filter it.
	/// </summary>
	public class AddMeasHistoWindowModel
	{
		public enum WindowMode
		{
			Plot,
			Histogram
		}

		public WindowMode Mode { get; set; }
		public string PlotName { get; set; }
		public string Units { get; set; }
		public int Plot { get; set; }
		public int TotalPlots { get; set; }
		public int Axis { get; set; }
		public int TotalAxes { get; set; }
		public uint Color { get; set; }
		public int BinsNumber { get; set; }
		public string SelectedXAxis { get; set; }
		public List<AddMeasHistoWindowParameter> AvailableParameters { get; set; } = new List<AddMeasHistoWindowParameter>();
	}
}
