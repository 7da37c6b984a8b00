/*
 * Code-behind that only builds this view's markup-defined content in its constructor.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class Body3dColorInfoView
	{
		public Body3dColorInfoView()
		{
			InitializeComponent();
		}
	}
}
