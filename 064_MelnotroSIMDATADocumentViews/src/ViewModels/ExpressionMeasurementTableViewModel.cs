/*
 * Holds one chart's measurement table rows and their selection. UpdateMeasurementsList rebuilds
 * the rows inside DeclareSuppressChangeEventsBlock and then raises the Chart change. The selection
 * methods keep an anchor row between calls: a plain or Ctrl click moves it, and Shift selects the
 * range from it. SelectedText builds tab-separated lines from the selected rows, and CopySelected
 * puts them on the clipboard.
 */
using Melnotro.Controls.Wpf;
using Melnotro.SimData.DocumentViews.Model;
using SDFInterfaces;
using System.Linq;
using System.Text;
using System.Windows;

namespace Melnotro.SimData.DocumentViews.ViewModels
{
	/// <summary>
	/// The measurement table: rows of the bound chart, selected with Ctrl (toggle) and Shift
	/// (range), copied as tab-separated text.
	/// </summary>
	public class ExpressionMeasurementTableViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// The last row clicked without a Shift range, where Shift ranges start. It outlives list
		/// rebuilds, so a range first checks that the row is still listed.
		/// </summary>
		private ExpressionMeasurement anchor;

		public bool InChartMode { get; set; }

		public IChart Chart { get; private set; }

		public ObservableCollectionEx<ExpressionMeasurement> Measurements { get; } = new ObservableCollectionEx<ExpressionMeasurement>();

		/// <summary>
		/// A row for each of the chart's expressions that has measurements, holding their values.
		/// </summary>
		public void UpdateMeasurementsList(IChart chart, bool isQueryFromCallback)
		{
			Chart = chart;
			using (Measurements.DeclareSuppressChangeEventsBlock())
			{
				Measurements.Clear();
				// A null chart leaves the list empty.
				var expressionCount = chart?.GetProperty_ExpressionCount() ?? 0;
				for (var i = 0; i < expressionCount; i++)
				{
					var info = chart.GetProperty_Measurements(i);
					var expression = chart.GetProperty_Expression(i);
					// An expression with no name is shown by its Y expression.
					var measurement = new ExpressionMeasurement { Name = string.IsNullOrEmpty(expression.Name) ? expression.ExpressionY : expression.Name };
					var measurementCount = info?.GetMeasurementCount() ?? 0;
					for (var j = 0; j < measurementCount; j++)
						measurement.Values.Add(new ExpressionMeasurement.ValueInfo { Name = info.GetMeasurementName(j), Value = info.GetMeasurementValue(j) });
					// An expression with null or empty measurement info gets no row.
					if (measurement.Values.Count > 0)
						Measurements.Add(measurement);
				}
			}
			OnPropertyChanged(nameof(Chart));
		}

		/// <summary>
		/// A null measurement without modifiers clears the selection.
		/// </summary>
		public void SelectExpressionMeasurementWithModifier(ExpressionMeasurement measurement, bool isCtrlDown, bool isShiftDown)
		{
			if (measurement == null)
			{
				if (!isCtrlDown && !isShiftDown)
					SetSelection(_ => false);
				return;
			}

			// Without an anchor still in the list, Shift falls through and acts like a click,
			// which sets a new anchor.
			if (isShiftDown && anchor != null && Measurements.Contains(anchor))
			{
				var from = Measurements.IndexOf(anchor);
				var to = Measurements.IndexOf(measurement);
				var low = System.Math.Min(from, to);
				var high = System.Math.Max(from, to);
				// For example, anchor row 4 and clicked row 1 select rows 1 to 4, and with Ctrl,
				// rows outside the range keep their state. A clicked row that is not listed gives
				// -1, so the range runs from the first row to the anchor.
				var inRange = Measurements.Select((m, i) => (m, i)).ToDictionary(x => x.m, x => x.i >= low && x.i <= high);
				SetSelection(m => inRange[m] || (isCtrlDown && m.IsSelected));
				return;
			}

			// Only a non-range click moves the anchor, so repeated Shift clicks all extend from
			// the same row.
			anchor = measurement;
			if (isCtrlDown)
				measurement.IsSelected = !measurement.IsSelected;
			else
				SetSelection(m => m == measurement);
		}

		public void SelectExpressionMeasurementValue(ExpressionMeasurement measurement, ExpressionMeasurement.ValueInfo valueInfo)
		{
			if (measurement != null)
				measurement.SelectedValue = valueInfo;
		}

		public void SelectAll()
		{
			SetSelection(_ => true);
		}

		public void CopySelected()
		{
			var text = SelectedText();
			// With nothing selected the text is empty and the clipboard is left as it was.
			if (text.Length > 0)
				Clipboard.SetText(text);
		}

		public string SelectedText()
		{
			var builder = new StringBuilder();
			foreach (var measurement in Measurements.Where(m => m.IsSelected))
				builder.AppendLine(string.Join("\t", new[] { measurement.Name }.Concat(measurement.Values.Select(v => v.Value))));
			return builder.ToString();
		}

		private void SetSelection(System.Func<ExpressionMeasurement, bool> isSelected)
		{
			foreach (var measurement in Measurements)
				measurement.IsSelected = isSelected(measurement);
		}
	}
}
