/*
 * Code-behind for the sensitivity table; ViewModel is null unless DataContext is a
 * SensitivityTableViewModel.
 */
using Melnotro.SimData.DocumentViews.ViewModels;
using System.Windows.Controls;

namespace Melnotro.SimData.DocumentViews.Views.Controls
{
	public partial class SensitivityTable
	{
		public SensitivityTable()
		{
			InitializeComponent();
		}

		public SensitivityTableViewModel ViewModel => DataContext as SensitivityTableViewModel;
	}
}
