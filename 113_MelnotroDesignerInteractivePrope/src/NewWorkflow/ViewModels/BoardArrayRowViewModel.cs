/*
 * Exposes the row count of the selected embedded board arrays as editable text. The getter formats
 * RowCount from the base class's first-object accessor. The setter parses the text as an integer
 * and writes it to every selected object through the shared update strategy. It then raises the
 * text, its defined flag and dependent-property notifications.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using BoardArrayParameterViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters.BoardArrayParameterViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardArrayRowViewModel : PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>, ISimpleTextBlockPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    public BoardArrayRowViewModel(IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        // The current value is searchable too, so typing "4" can match an array with four rows.
        yield return ValueString;
    }

    public override string PropAutomationId { get; } = "RowCount";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string? Name => Resources.EmbeddedBoardArray_RowCount;

    public string? ValueString
    {
        get => GetFromFirstObjectChecked(boardArray => boardArray.RowCount.ToString());
        set
        {
            // Text that is not a whole number, such as "abc" or "2.5", throws ValidationException
            // before anything is written, while "4" becomes 4.
            if (!int.TryParse(value, out int intValue))
            {
                throw new ValidationException(Resources.InputValueIsInvalidError);
            }
            updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked, boardArray => boardArray.RowCount = intValue, PropertyId, nameof(PcbEmbeddedBoardArrayDataObject.RowCount));
            // Notifications follow the write, so bound views read the new RowCount rather than the
            // old one.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.RowCount);
}
