/*
 * Code-behind that loads this view's markup in its constructor and tags the class with the
 * HasCustomReadOnlyBehavior attribute.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	[HasCustomReadOnlyBehavior]
	public partial class ComponentPrimitivesLockView
	{
		#region Constructors

		public ComponentPrimitivesLockView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
