/*
 * Shows and edits the paste mask expansion of the selected PCB primitives as one length string.
 * The getter formats the first object's value in that object's measurement system. The setter
 * parses the text against the current values of every object and writes one result per object
 * through the update strategy. It then notifies its own binding and the owner's dependent
 * properties.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PasteMask
{
  internal class AbsolutePasteMaskViewModel : BasePasteMaskViewModel
  {

    public AbsolutePasteMaskViewModel(IReadOnlyList<PcbPrimitiveDataObject> dataObjects, LengthValueConverter lengthFormatter, IUpdateStrategy updateStrategy, PropertyViewModelBase<PcbPrimitiveDataObject> owner) : base(dataObjects, lengthFormatter, updateStrategy, owner)
    {
    }
    /// <summary>
    /// Only the formatted value takes part in search, so a search matches this row by the displayed
    /// expansion.
    /// </summary>
    public override IEnumerable<string> GetSearchableStrings()
    {
      yield return PasteMaskExpansionString;
    }

    public override bool IsDefinedMaskExpansionComplex
    {
      get
      {
        return GetIsPropertyValueDefined(primitive => primitive.PasteMaskExpansion);
      }
    }

    public override string PasteMaskExpansionString
    {
      get
      {
        return GetFromFirstObjectChecked(f => (string) lengthFormatter.Convert(f.PasteMaskExpansion, f.MeasurementSystem));
      }
      set
      {
        // The parse runs against the existing per-object values and returns a queue of results; on
        // failure the converter's message is raised as a ValidationException before any object is
        // modified.
        if (
          !lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
            GetDataObjectsValuesUnchecked(p => p.PasteMaskExpansion),
            out var valuesInt, out var errorMessage))
        {
          throw new InteractiveProperties.Contracts.ValidationException(errorMessage);
        }
        // Each object takes the next dequeued value, so the queue order has to match the order in
        // which the strategy visits DataObjectsUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
          primitive => primitive.PasteMaskExpansion = valuesInt.Dequeue(), Owner.PropertyId, "PasteMaskExpansion", reportStartChanging: true);
        OnPropertyChanged(nameof(PasteMaskExpansionString));
        Owner.InvokeNotifyDependentProperties();
      }
    }

  }
}
