/*
 * Shows the multiline description text of the selected primitives. The text is read from the first
 * checked object. Edits go through the shared update strategy to every wrapped object unless the
 * property is read-only.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
	internal class PcbPrimitiveDescriptionViewModel : PropertyViewModelBase<IPcbPrimitiveWithDescription>, ISimpleTextBoxPropertyViewModel
	{
		#region Fields

		private readonly IUpdateStrategy updateStrategy;

		#endregion

		public override string PropAutomationId { get; } = "PcbPrimitiveDescription";

		#region Init

		public PcbPrimitiveDescriptionViewModel(IReadOnlyList<IPcbPrimitiveWithDescription> dataObjects, PcbPropertiesSharedData sharedData)
			: base(dataObjects)
		{
			updateStrategy = sharedData.UpdateStrategy;
		}

		#endregion

		#region Interface impl

		public bool IsMultiline => true;
		public string Name => Resources.Description;

		public string ValueString
		{
			get => GetValueString();
			set => SetValueString(value);
		}

		/// <summary>
		/// The base check looks at the Description of the objects and decides whether a single
		/// value can be shown.
		/// </summary>
		public bool ValueIsDefined => GetIsPropertyValueDefined(primitive => primitive.Description);

		public override void Update()
		{
			// An empty name refreshes every binding, including Name, ValueString and
			// ValueIsDefined.
			OnPropertyChanged(string.Empty);
		}

		protected override IEnumerable<string> GetSearchableStrings()
		{
			return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
		}

		#endregion


		public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

		public override void ReleaseDataObjects()
		{
			ReleaseDataObjectsBase();
		}

		#region Get Set

		private string GetValueString()
		{
			return GetFromFirstObjectChecked(primitive => primitive.Description);
		}

		private void SetValueString(string valueString)
		{
			// When read-only, an edit is dropped without an exception and no change notifications
			// are raised.
			if (IsReadOnly)
			{
				return;
			}

			// The write covers the unchecked set, so objects excluded from the checked set still
			// receive the new description.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => primitive.Description = valueString, PropertyId, "PrimitiveDescription", true);

			OnPropertyChanged(nameof(ValueString));
			OnPropertyChanged(nameof(ValueIsDefined));
			InvokeNotifyDependentProperties();
		}

		#endregion
	}
}
