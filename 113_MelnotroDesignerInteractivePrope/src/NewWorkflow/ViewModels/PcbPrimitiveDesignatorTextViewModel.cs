/*
 * Exposes the designator text linked to the selected primitives as a single-line text box
 * property. It has the same read and write path as the description property: the value comes from
 * the first checked object, and a write goes through the shared update strategy. The class carries
 * IsAlwaysReadOnly.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
	/// <summary>
	/// SetValueString returns early whenever IsReadOnly is true, so the write below runs only when
	/// the base reports the property as editable.
	/// </summary>
	[IsAlwaysReadOnly]
	internal class PcbPrimitiveDesignatorTextViewModel : PropertyViewModelBase<IPcbPrimitiveWithDesignatorLink>,
														 ISimpleTextBoxPropertyViewModel
	{
		#region Fields

		private readonly IUpdateStrategy updateStrategy;

		#endregion

		#region Init

		public PcbPrimitiveDesignatorTextViewModel(IReadOnlyList<IPcbPrimitiveWithDesignatorLink> dataObjects, PcbPropertiesSharedData sharedData)
			: base(dataObjects)
		{
			updateStrategy = sharedData.UpdateStrategy;
		}

		#endregion

		#region Interface Impl

		public string Name => Resources.Designator;

		public string ValueString
		{
			get => GetValueString();
			set => SetValueString(value);
		}

		/// <summary>
		/// ValueIsDefined is computed over DesignatorText, so a selection whose designator texts
		/// differ can be shown as undefined.
		/// </summary>
		public bool ValueIsDefined => GetIsPropertyValueDefined(primitive => primitive.DesignatorText);

		public bool IsMultiline => false;

		public override void Update()
		{
			OnPropertyChanged(string.Empty);
		}

		protected override IEnumerable<string> GetSearchableStrings()
		{
			return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
		}

		#endregion
		
		public override string PropAutomationId => "PcbPrimitiveDesignatorText";

		public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

		public override void ReleaseDataObjects()
		{
			ReleaseDataObjectsBase();
		}

		#region Get Set

		private string GetValueString()
		{
			return GetFromFirstObjectChecked(primitive => primitive.DesignatorText);
		}

		private void SetValueString(string valueString)
		{
			if (IsReadOnly)
			{
				return;
			}

			// DesignatorText is assigned to every wrapped object, and then ValueString,
			// ValueIsDefined and dependent properties are notified.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.DesignatorText = valueString, PropertyId, "DesignatorText", true);

			OnPropertyChanged(nameof(ValueString));
			OnPropertyChanged(nameof(ValueIsDefined));
			InvokeNotifyDependentProperties();
		}

		#endregion
	}
}
