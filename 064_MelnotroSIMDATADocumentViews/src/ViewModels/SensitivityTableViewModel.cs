using Melnotro.Controls.Wpf;
using SDFInterfaces;

namespace Melnotro.SimData.DocumentViews.ViewModels
{
	/// <summary>
	/// The sensitivity table, bound to the sensitivity chart the chart window hands in.
	/// </summary>
	public class SensitivityTableViewModel : NotifyPropertyChangedBase
	{
		public IChart Chart { get; private set; }

		public void UpdateParameterList(IChart chart)
		{
			Chart = chart != null && chart.GetProperty_IsSensitivityChart() ? chart : null;
			OnPropertyChanged(nameof(Chart));
		}
	}
}
