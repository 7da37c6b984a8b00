/*
 * Edits the pin package length of selected pads as a text box property. The stored integer lengths
 * are formatted in the first checked pad's measurement system. Typed text is parsed back, using
 * the first unchecked pad's system and the current length of every pad, into one value per pad.
 * Those values are then applied through the shared update strategy. Text that does not parse is
 * rejected with a ValidationException.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
	internal class PinPackageLengthViewModel
		: PropertyViewModelBase<PcbPadDataObject>, ISimpleTextBoxPropertyViewModel
	{
		#region Fields

		private readonly LengthValueConverter lengthFormatter;
		private readonly PcbPropertiesSharedData propertiesSharedData;
		private readonly IUpdateStrategy updateStrategy;

		#endregion

		public PinPackageLengthViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) :
				base(dataObjects)
		{
			this.lengthFormatter = lengthFormatter;
			this.propertiesSharedData = propertiesSharedData;

			updateStrategy = propertiesSharedData.UpdateStrategy;
		}

		public override void Update()
		{
			OnPropertyChanged(string.Empty);
		}

		protected override IEnumerable<string> GetSearchableStrings()
		{
			return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
		}

		public override string PropAutomationId => "PinPackageLength";

		public override void ReleaseDataObjects()
		{
			ReleaseDataObjectsBase();
		}

		public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

		#region Get Set

		public string Name => Properties.Resources.PinPackageLength;

		public string ValueString
		{
			get => GetValueString();
			set => SetValueString(value);
		}

		/// <summary>
		/// The length is cast to SmartNumericValue&lt;int&gt; before the defined-value check, so
		/// that value type's comparison decides whether the pads agree.
		/// </summary>
		public bool ValueIsDefined => GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.PinPackageLength);

		protected override bool IsReadOnlyOverride()
		{
			// Only the primitive lock makes this property read-only.
			return propertiesSharedData.IsLockPrimitive;
		}

		public bool IsMultiline => false;

		private string GetValueString()
		{
			// The length is boxed and converted to text by the length formatter in the first
			// checked pad's measurement system.
			return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert((object)f.PinPackageLength, f.MeasurementSystem));
		}

		private void SetValueString(string valueString)
		{
			// The current length of every pad is passed in, so the converter can produce a
			// separate result for each pad rather than a single shared number.
			if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
				GetDataObjectsValuesUnchecked(p => p.PinPackageLength),
				out Queue<int>? values, out string? message))
			{
				// On failure, the converter's message becomes the exception text and no pad is
				// changed.
				throw new ValidationException(message!);
			}

			// Each pad takes the next queued value. For example, with two pads the queue holds two
			// values and the first one dequeued goes to the first pad visited, so the strategy
			// must visit the pads in the order their values were collected.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PinPackageLength = values.Dequeue(), PropertyId, "PinPackageLength", true);

			OnPropertyChanged(nameof(ValueString));
			OnPropertyChanged(nameof(ValueIsDefined));
			InvokeNotifyDependentProperties();
		}

		#endregion


	}
}
