/*
 * For exactly one selected embedded board array, builds a list of per-parameter view models and a
 * master visibility switch over them. The constructor rejects any other selection size and fills
 * Parameters from the object's EnumerateParameters. Update rebuilds that list before refreshing
 * all bindings. Setting AllParametersVisible writes the flag for every listed parameter name onto
 * the data object in one update, then tells each row to re-read IsVisible. The settings service
 * and the object's runtime type name are handed out through GetStorageSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using BoardArrayParameterViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters.BoardArrayParameterViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[ForSingleSelectionOnly]
internal class BoardArrayParametersViewModel : PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>, IStorageSettingsSource
{
    private readonly IUpdateStrategy updateStrategy;
    private readonly ISettingsService? settingsService;
    private readonly string? dataObjectTypeName;

    public BoardArrayParametersViewModel(
        IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
        ISettingsService? settingsService,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.settingsService = settingsService;
        // The runtime class name of the data object, kept only so GetStorageSettings can return it
        // alongside the settings service.
        dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

        // Any count other than one, zero or two alike, throws here, so the rest of the class may
        // treat FirstObjectUnchecked as the whole selection.
        if (dataObjects.Count != 1)
        {
            throw new ArgumentException("BoardArrayParametersViewModel is for single selection only");
        }

        // The collection must exist before SetupParameters runs, because that method does nothing
        // when Parameters is null.
        Parameters = new ObservableCollectionEx<BoardArrayParameterViewModel>();
        SetupParameters();
    }

    public ObservableCollectionEx<BoardArrayParameterViewModel> Parameters { get; }

    public void GetStorageSettings(out ISettingsService? settingsServiceOut, out string? dataObjectTypeNameOut)
    {
        settingsServiceOut = settingsService;
        dataObjectTypeNameOut = dataObjectTypeName;
    }

    public override void Update()
    {
        SetupParameters();
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        foreach (BoardArrayParameterViewModel parameter in Parameters)
        {
            yield return parameter.Name;
        }
    }

    public override string PropAutomationId { get; } = "EmbeddedBoardArrayParameters";

    public override void ReleaseDataObjects()
    {
        // Each parameter view model was built with a reference to the data object, so each one is
        // released before the base release.
        foreach (BoardArrayParameterViewModel parameter in Parameters)
        {
            parameter.ReleaseDataObject();
        }
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public bool AllParametersVisible
    {
        // True when at least one parameter is visible, not only when all are: with three
        // parameters and one visible, the switch reads true. An empty or null list reads false.
        get => Parameters?.Any(parameter => parameter?.IsVisible ?? false) ?? false;
        set
        {
            SetVisibilityForAllParameters(value);
            OnPropertyChanged(nameof(AllParametersVisible));
        }
    }

    private void SetupParameters()
    {
        Parameters?.ReplaceAllSuppressChangeEvents(
            FirstObjectUnchecked
                ?.EnumerateParameters()
                ?.Select(parameter => new BoardArrayParameterViewModel(parameter, updateStrategy, FirstObjectUnchecked)));
    }

    private void SetVisibilityForAllParameters(bool isVisible)
    {
        // The loop works on FirstObjectUnchecked, which under the single-selection rule is the
        // only object in DataObjectsUnchecked. The member name is empty because no single data
        // member names this change.
        updateStrategy.ExecuteUpdate<PcbEmbeddedBoardArrayDataObject>(DataObjectsUnchecked, boardArray =>
        {
            foreach (BoardArrayParameterViewModel parameter in Parameters)
            {
                FirstObjectUnchecked
                    ?.SetVisibleParameter(parameter.Name, isVisible);
            }
        }, PropertyId, string.Empty);

        // Rows are notified only after the update has run, so each row's IsVisible binding
        // re-reads the new state.
        foreach (BoardArrayParameterViewModel parameter in Parameters)
        {
            parameter.RaisePropertyChanged(nameof(BoardArrayParameterViewModel.IsVisible));
        }
    }
}
