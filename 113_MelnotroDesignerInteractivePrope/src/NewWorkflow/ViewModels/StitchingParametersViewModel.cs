/*
 * Presents the via-stitching settings of the selected PCB objects as bindable properties for a
 * properties panel. Getters read the first object and format lengths as text in that object's
 * measurement system. Setters parse text back through the length converter, validate it, and write
 * to the objects through the shared update strategy. They then raise change notifications for the
 * property, its IsDefined companion and the dependents. Each IsDefined flag comes from the base
 * class's GetIsPropertyValueDefined for the matching member.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System.Windows.Input;

internal class StitchingParametersViewModel : PropertyViewModelBase<IPcbViaStitchingDataObject>
{
	private readonly IUpdateStrategy updateStrategy;
	private readonly LengthValueConverter lengthFormatter;
	private readonly PcbPropertiesSharedData propertiesSharedData;

	public StitchingParametersViewModel(IReadOnlyList<IPcbViaStitchingDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
	{
		this.lengthFormatter = lengthFormatter;
		this.propertiesSharedData = propertiesSharedData;

		this.lengthFormatter = lengthFormatter;
		// The strategy is read from the shared data once, so each later write goes through the
		// instance held at construction.
		updateStrategy = propertiesSharedData.UpdateStrategy;

		// The command acts only on the first object, and the value returned through
		// GetFromFirstObjectChecked is discarded.
		EditAreaCommand = new SimpleCommand(() => GetFromFirstObjectChecked(stitching => stitching.EditArea(true)));
	}

	public bool ConstraintAreaIsDefined => GetIsPropertyValueDefined(stitching => stitching.IsConstrainArea);

	public bool IsConstraintArea
	{
		get => GetFromFirstObjectChecked(stitching => stitching.IsConstrainArea);
		set
		{
			// The same bool is written to every object, since the lambda captures one value rather
			// than a queue.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.IsConstrainArea = value, PropertyId, nameof(IsConstraintArea));

			RaisePropertyChanged(nameof(IsConstraintArea));
			// IsEditAreaEnabled is derived from IsConstrainArea, so it must be re-raised here or
			// the edit-area control keeps a stale enabled state.
			RaisePropertyChanged(nameof(IsEditAreaEnabled));
			RaisePropertyChanged(nameof(ConstraintAreaIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	/// <summary>
	/// Enabled only when every object is a constraint area, so a mixed selection disables editing.
	/// </summary>
	public bool IsEditAreaEnabled => DataObjectsChecked.All(stitching => stitching.IsConstrainArea);

	/// <summary>
	/// Visibility depends only on the panel's display mode, not on the objects, so no setter here
	/// re-raises it.
	/// </summary>
	public bool IsEditAreaVisible => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Schematic;

	public ICommand EditAreaCommand { get; }

	public bool OffsetXIsDefined => GetIsPropertyValueDefined(stitching => stitching.OffsetX);

	public string OffsetX
	{
		get
		{
			var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
			// Text uses the first object's measurement system even when the selection mixes
			// systems.
			return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.OffsetX), measurementSystem);
		}
		set
		{
			// The text is parsed in the first object's measurement system, and each object's
			// current value is passed along. The result is a queue of values that the update
			// lambda drains, so each object receives the next value in order.
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.OffsetX), out var intValues, out var errorMessage))
			{
				// Throwing before ExecuteUpdate leaves every object unchanged when the text cannot
				// be converted.
				throw new ValidationException(errorMessage);
			}

			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.OffsetX = intValues.Dequeue(), PropertyId, nameof(OffsetX));

			RaisePropertyChanged(nameof(OffsetX));
			RaisePropertyChanged(nameof(OffsetXIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	public bool OffsetYIsDefined => GetIsPropertyValueDefined(stitching => stitching.OffsetY);

	public string OffsetY
	{
		get
		{
			var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
			return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.OffsetY), measurementSystem);
		}
		set
		{
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.OffsetY), out var intValues, out var errorMessage))
			{
				throw new ValidationException(errorMessage);
			}

			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.OffsetY = intValues.Dequeue(), PropertyId, nameof(OffsetY));

			RaisePropertyChanged(nameof(OffsetY));
			RaisePropertyChanged(nameof(OffsetYIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	public bool GridIsDefined => GetIsPropertyValueDefined(stitching => stitching.Grid);

	public string Grid
	{
		get
		{
			var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
			return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.Grid), measurementSystem);
		}
		set
		{
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.Grid), out var intValues, out var errorMessage))
			{
				throw new ValidationException(errorMessage);
			}
			int index = 0;
			// Each converted value is checked against the HoleSize of the object at the same
			// index. Enumerating only reads the values, so the queue stays full for the Dequeue
			// calls below.
			foreach (var gridValue in intValues)
			{
				var stitching = DataObjectsUnchecked[index];
				// For example, a converted grid of 20 against a hole size of 30 throws here. The
				// message shows both values formatted in that object's measurement system.
				if (gridValue < stitching.HoleSize)
				{
					var measurementSystem = stitching.MeasurementSystem;
					var gridValueFormatted = (string)lengthFormatter.Convert(gridValue, measurementSystem);
					var holeSizeFormatted = (string)lengthFormatter.Convert(stitching.HoleSize, measurementSystem);
					// The loop aborts on the first offending object, so nothing is written unless
					// every grid value is at least its object's hole size.
					throw new ValidationException(string.Format(Resources.Stitching_GridErrorLessThenHoleSize, gridValueFormatted, holeSizeFormatted));
				}
				index++;
			}

			// Runs only after all objects pass validation, which keeps the update all-or-nothing
			// with respect to this check.
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.Grid = intValues.Dequeue(), PropertyId, nameof(Grid));

			RaisePropertyChanged(nameof(Grid));
			RaisePropertyChanged(nameof(GridIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	public bool StaggerIsDefined => GetIsPropertyValueDefined(stitching => stitching.Stagger);

	public bool Stagger
	{
		get => GetFromFirstObjectChecked(stitching => stitching.Stagger);
		set
		{
			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.Stagger = value, PropertyId, nameof(Stagger));

			RaisePropertyChanged(nameof(Stagger));
			RaisePropertyChanged(nameof(StaggerIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	public bool DefaultViaPadClearanceIsDefined => GetIsPropertyValueDefined(stitching => stitching.DefaultViaPadClearance);

	public string DefaultViaPadClearance
	{
		get
		{
			var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
			return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.DefaultViaPadClearance), measurementSystem);
		}
		set
		{
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.DefaultViaPadClearance), out var intValues, out var errorMessage))
			{
				throw new ValidationException(errorMessage);
			}

			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.DefaultViaPadClearance = intValues.Dequeue(), PropertyId, nameof(DefaultViaPadClearance));

			RaisePropertyChanged(nameof(DefaultViaPadClearance));
			RaisePropertyChanged(nameof(DefaultViaPadClearanceIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	public bool PullbackIsDefined => GetIsPropertyValueDefined(stitching => stitching.Pullback);

	public string Pullback
	{
		get
		{
			var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
			return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.Pullback), measurementSystem);
		}
		set
		{
			if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.Pullback), out var intValues, out var errorMessage))
			{
				throw new ValidationException(errorMessage);
			}

			updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.Pullback = intValues.Dequeue(), PropertyId, nameof(Pullback));

			RaisePropertyChanged(nameof(Pullback));
			RaisePropertyChanged(nameof(PullbackIsDefined));
			InvokeNotifyDependentProperties();
		}
	}

	/// <summary>
	/// An empty property name tells WPF bindings that every property changed, so the whole panel
	/// re-reads from the objects.
	/// </summary>
	public override void Update() => RaisePropertyChanged(string.Empty);

	/// <summary>
	/// Yields label texts plus the current formatted values, so a search can match either a caption
	/// or a shown number. Stagger contributes only its label.
	/// </summary>
	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Resources.Stitching_ConstrainArea;
		yield return Resources.Stitching_EditArea;

		yield return Resources.Stitching_OffsetXandY;
		// These getters read the first object, so only its values are searchable.
		yield return OffsetX;
		yield return OffsetY;

		yield return Resources.Stitching_Grid;
		yield return Grid;

		yield return Resources.Stitching_StaggerAlternateRows;

		yield return Resources.Stitching_NoApplicableDesign;
		yield return Resources.Stitching_DefaultViaPad;
		yield return DefaultViaPadClearance;

		yield return Resources.Stitching_MinBoundary;
		yield return Pullback;
	}

	/// <summary>
	/// A fixed identifier, independent of the selection.
	/// </summary>
	public override string PropAutomationId => "StitchingParameters";

	public override void ReleaseDataObjects() => base.ReleaseDataObjectsBase();

	/// <summary>
	/// An empty array means no other property is listed as depending on this one.
	/// </summary>
	public override Guid[] DependentPropertiesIds => [];
}
