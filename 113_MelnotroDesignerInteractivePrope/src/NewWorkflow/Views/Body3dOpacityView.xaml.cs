/*
 * Code-behind that only builds this view's markup-defined content in its constructor.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class Body3dOpacityView
	{
		public Body3dOpacityView()
		{
			InitializeComponent();
		}
	}
}
