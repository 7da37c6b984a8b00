/*
 * Exposes the solder mask expansion settings of the selected primitives for binding. Shown values
 * come from the first checked data object, while edits go to every unchecked data object through
 * the update strategy. Each setter then raises change notifications for the properties that depend
 * on the edited value and asks the owner to notify its own dependents.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.SolderMask;

internal class PrimitiveSolderMaskViewModel : ViewModelBase<IPrimitiveSolderMaskDataObject>, ISolderMaskContentViewModel
{
	private readonly LengthValueConverter lengthFormatter;
	private readonly IUpdateStrategy updateStrategy;

	public IPropertyViewModelBase Owner { get; }

	public PrimitiveSolderMaskViewModel(IReadOnlyList<IPrimitiveSolderMaskDataObject> dataObjects, LengthValueConverter lengthFormatter, IUpdateStrategy updateStrategy, IPropertyViewModelBase owner)
		: base(dataObjects)
	{
		this.lengthFormatter = lengthFormatter;
		this.updateStrategy = updateStrategy;
		Owner = owner;
	}

	public void Update()
	{
		// An empty property name signals that every property changed, so bindings re-read all
		// values.
		RaisePropertyChanged(string.Empty);
	}

	public void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public IEnumerable<string> GetSearchableStrings()
	{
		yield return SolderMaskExpansionString;
	}

	public bool IsDefinedEnabled
	{
		get { return GetIsPropertyValueDefined(primitive => primitive.SolderMaskExpansionEnabled); }
	}

	public bool IsEnabled
	{
		get { return GetFromFirstObjectChecked(f => f.SolderMaskExpansionEnabled); }
		set
		{
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => primitive.SolderMaskExpansionEnabled = value, Owner.PropertyId, nameof(IPrimitiveSolderMaskDataObject.SolderMaskExpansionEnabled), true);
			OnPropertyChanged(nameof(IsEnabled));
			// IsDefinedEnabled and IsExpansionReadOnly both depend on the enabled flag, so they
			// must be refreshed along with IsEnabled.
			OnPropertyChanged(nameof(IsDefinedEnabled));
			OnPropertyChanged(nameof(IsExpansionReadOnly));
			Owner.InvokeNotifyDependentProperties();
		}
	}

	/// <summary>
	/// True only when every checked object uses a local expansion value; with no checked objects,
	/// All returns true.
	/// </summary>
	public bool IsEnabledAvailable => DataObjectsChecked.All(primitive => primitive.SolderMaskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_LocalValue);

	/// <summary>
	/// Read-only as soon as any single object has expansion disabled or takes its value from
	/// something other than a local value.
	/// </summary>
	public bool IsExpansionReadOnly => DataObjectsChecked.Any(primitive => !primitive.SolderMaskExpansionEnabled || primitive.SolderMaskExpansionMode != TMaskExpansionMode.eMaskExpansionMode_LocalValue);

	public bool IsDefinedMaskExpansion
	{
		get { return GetIsPropertyValueDefined(primitive => primitive.SolderMaskExpansion); }
	}

	public string SolderMaskExpansionString
	{
		get { return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.SolderMaskExpansion, f.MeasurementSystem)); }
		set
		{
			// The converter receives the current expansion of every object and fills a queue of
			// integer values; on failure the data objects are left untouched and the converter's
			// message is raised as a ValidationException.
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.SolderMaskExpansion), out Queue<int> valuesInt, out string errorMessage))
			{
				throw new ValidationException(errorMessage);
			}

			// Each object dequeues one value in turn, so the queue order must match the order of
			// DataObjectsUnchecked.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => primitive.SolderMaskExpansion = valuesInt.Dequeue(), Owner.PropertyId, nameof(IPrimitiveSolderMaskDataObject.SolderMaskExpansion), true);
			OnPropertyChanged(nameof(SolderMaskExpansionString));
			Owner.InvokeNotifyDependentProperties();
		}
	}
}
