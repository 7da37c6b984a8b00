/*
 * Code-behind that only builds this view's markup-defined content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class DrillPairView
	{
		public DrillPairView()
		{
			InitializeComponent();
		}
	}
}
