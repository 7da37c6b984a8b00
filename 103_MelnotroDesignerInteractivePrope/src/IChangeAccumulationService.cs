/*
 * Holds pending property values and commands for each view model, so callers can submit, cancel or
 * query them, then apply or discard them all together.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IChangeAccumulationService
	{
		void SubmitChange(IViewModel viewModel, string propertyName, object value);

		/// <summary>
		/// Commands are submitted as descriptors that carry a name and a key rather than a property
		/// value.
		/// </summary>
		void SubmitChange(IViewModel viewModel, IAccumulableCommandDescriptor commandDescriptor);

		void CancelChange(IViewModel viewModel, string propertyName);

		void ApplyAccumulatedChanges(IViewModel viewModel);

		void CancelAccumulatedChanges(IViewModel viewModel);

		bool HasAccumulatedChanges(IViewModel viewModel);

		object GetAccumulatedPropertyValue(IViewModel viewModel, string propertyName);

		bool HasAccumulatedPropertyValue(IViewModel viewModel, string propertyName);
	}
}
