/*
 * Shows and edits the 3D-body opacity of selected components or 3D bodies through two views of one
 * stored float. One is a numeric Opacity scaled by 100; the other is a percentage string formatted
 * and parsed by the injected convertor. Both setters hand the SetBody3dOpacity write for
 * DataObjectsUnchecked to the shared update strategy. They then raise the numeric, string and
 * defined notifications and call InvokeNotifyDependentProperties. Editing is read-only when
 * primitives are locked or when the checked set mixes components with 3D bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class Body3dOpacityViewModel : PropertyViewModelBase<IPcb3dBodyOwner>
{
    private readonly DoublePercentageConvertor percentageConvertor;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public Body3dOpacityViewModel(IReadOnlyList<IPcb3dBodyOwner> dataObjects, DoublePercentageConvertor percentageConvertor,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.percentageConvertor = percentageConvertor;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return OpacityPercentageString;
    }

    public override string PropAutomationId => "Body3dOpacity";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    protected override bool IsReadOnlyOverride()
    {
        if (propertiesSharedData.IsLockPrimitive)
            return true;

        // A mixed selection of components and 3D bodies is read-only; either kind alone stays
        // editable unless primitives are locked.
        return DataObjectsChecked.Any(f => f is PcbComponentDataObject)
               && DataObjectsChecked.Any(f => f is Pcb3DBodyDataObject);
    }

    /// <summary>
    /// Shared by Convert and TryConvertBack so the string is formatted and parsed with the same
    /// factor of 100, matching the scaling in Opacity.
    /// </summary>
    private static readonly DoubleConvertorPercentageSettings ConvertorPercentageSettings = new()
    {
        Factor = 100, RoundDigits = 0
    };

    #region Opacity
    /// <summary>
    /// The label follows the first checked object: a 3D body gets the plain opacity text, anything
    /// else, including an empty selection, gets the body-specific text.
    /// </summary>
    public string Name => DataObjectsChecked.FirstOrDefault() is Pcb3DBodyDataObject ? Resources.Opacity : Resources.Body3dOpacity;

    public string OpacityPercentageString
    {
        get => GetFromFirstObjectChecked(f => (string)percentageConvertor.Convert(f.GetBody3dOpacity(), ConvertorPercentageSettings));
        set
        {
            // A string the convertor rejects throws ValidationException with its error before
            // anything is written, leaving the data objects unchanged.
            if (!percentageConvertor.TryConvertBack(value, ConvertorPercentageSettings, out var convertedBackValue, out var convertingError))
                throw new ValidationException(convertingError);
            // The parsed value is narrowed to float because SetBody3dOpacity is given a float.
            var valueFloat = (float)convertedBackValue;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => { primitive.SetBody3dOpacity(valueFloat); }, PropertyId);

            OnPropertyChanged(nameof(Opacity));
            OnPropertyChanged(nameof(OpacityPercentageString));
            OnPropertyChanged(nameof(IsOpacityDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsOpacityDefined =>
        GetIsPropertyValueDefined(primitive => primitive.GetBody3dOpacity());

    public double Opacity
    {
        // Scales the stored fraction up for display: a stored 0.25 reads back as 25.
        get => GetFromFirstObjectChecked(f => f.GetBody3dOpacity() * 100d);
        set
        {
            // Divides by 100 to store a fraction: a value of 40 becomes 0.4f.
            var valueFloat = (float)value / 100;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => { primitive.SetBody3dOpacity(valueFloat); }, PropertyId);
            OnPropertyChanged(nameof(Opacity));
            OnPropertyChanged(nameof(OpacityPercentageString));
            OnPropertyChanged(nameof(IsOpacityDefined));
            InvokeNotifyDependentProperties();
        }
    }
    #endregion
}
