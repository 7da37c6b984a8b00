namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Infra
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Observable collection of the board's layers.
	/// </summary>
	public class RangeObservableCollection<T> : ObservableCollection<T>
	{
		public RangeObservableCollection()
		{
		}

		public RangeObservableCollection(IEnumerable<T> items) : base(items)
		{
		}
	}
}
