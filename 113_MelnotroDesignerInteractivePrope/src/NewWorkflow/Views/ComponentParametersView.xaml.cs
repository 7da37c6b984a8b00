/*
 * Code-behind that only builds this view's markup-defined content in its constructor.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class ComponentParametersView
	{
		#region Constructors

		public ComponentParametersView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
