/*
 * View model for the pad stack content in mixed mode, where the only editable section is the hole.
 * One PadHoleViewModel is built over the same data objects, owner, formatter and update strategy,
 * and this class forwards search and release calls to it. Update refreshes every binding at once,
 * and ReleaseDataObjects releases both this model and the nested hole model.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;

internal class PadMixedModeStackViewModel(
	IReadOnlyList<PcbPadDataObject> dataObjects,
	PadViaStackViewModel owner,
	LengthValueConverter lengthFormatter,
	ShapeService shapeService,
	IUpdateStrategy updateStrategy)
	: ViewModelBase<PcbPadDataObject>(dataObjects), IPadViaStackContentViewModel
{
	/// <summary>
	/// True only when every checked pad's layer ID equals 74; with no checked pads All returns
	/// true.
	/// </summary>
	public bool IsAllPadsHaveHole => DataObjectsChecked.All(pad => pad.Layer.ID == 74u);

	public PadHoleViewModel PadHoleViewModel { get; } = new PadHoleViewModel(dataObjects, updateStrategy, lengthFormatter, owner, shapeService);
	public PadViaStackViewModel Owner { get; } = owner;

	public void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
		PadHoleViewModel.ReleaseDataObjectsBase();
	}

	public void Update()
	{
		// An empty property name tells WPF bindings that all properties changed, so every bound
		// value is read again.
		OnPropertyChanged(string.Empty);
	}

	public IEnumerable<string> GetSearchableStrings()
	{
		// Yields shape names first, then each label followed by its current value strings; the
		// plated label has no value string after it.
		foreach (var shape in PadHoleViewModel.Shapes)
		{
			yield return shape.Name;
		}
		
		yield return Resources.HoleSize;
		yield return PadHoleViewModel.SizeString;

		yield return Resources.PadLayerEditor_Tolerance;
		yield return PadHoleViewModel.HolePositiveToleranceString;
		yield return PadHoleViewModel.HoleNegativeToleranceString;
	
		yield return Resources.PadLayerEditor_HoleLength;
		yield return PadHoleViewModel.LengthString;
	
		yield return Resources.PadLayerEditor_HoleRotation;
		yield return PadHoleViewModel.RotationString;
	
		yield return Resources.PadLayerEditor_Plated;
	}
}
