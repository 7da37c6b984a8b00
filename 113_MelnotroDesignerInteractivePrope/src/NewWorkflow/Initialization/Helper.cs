/*
 * Builds the property entry for the locked-primitive info view model in a caller-given group,
 * limited to "PCB" documents and hidden while placing and for defaults.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization
{
	internal static class Helper
	{
		public static PropertyUsage CreatePrimitiveLockedInfoPropertyData(GroupData group)
		{
			return new PropertyUsage.Builder(typeof (PrimitiveLockedInfoViewModel), group).WithDocumentKinds("PCB").WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
		}
	}
}
