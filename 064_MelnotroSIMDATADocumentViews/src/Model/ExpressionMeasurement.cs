using Melnotro.Controls.Wpf;
using System.Collections.Generic;

namespace Melnotro.SimData.DocumentViews.Model
{
	/// <summary>
	/// One row of the measurement table: an expression and its measured values.
	/// </summary>
	public class ExpressionMeasurement : NotifyPropertyChangedBase
	{
		public class ValueInfo
		{
			public string Name { get; set; }
			public string Value { get; set; }
		}

		public string Name { get; set; }

		public List<ValueInfo> Values { get; } = new List<ValueInfo>();

		private bool isSelected;

		public bool IsSelected
		{
			get => isSelected;
			set => Set(ref isSelected, value);
		}

		public ValueInfo SelectedValue { get; set; }
	}
}
