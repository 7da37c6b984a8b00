/*
 * Wraps the board-parameters view model for exactly one PCB document. Loading, updating and
 * searching are handed to that inner model, which reloads from the document on first load and on
 * every Update. The settings service and the document's runtime type name are captured once and
 * handed out through GetStorageSettings, so settings storage can be keyed per document type.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardParameters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardParametersViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, IStorageSettingsSource
{
    private readonly string dataObjectTypeName;
    private readonly ISettingsService settingsService;

    public BoardParametersViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects,
        ISettingsService settingsService) : base(dataObjects)
    {
        // Any count other than one throws, which includes an empty list.
        if (dataObjects.Count != 1)
        {
            throw new ArgumentException("documents cannot be multi-selected");
        }

        this.settingsService = settingsService;
        // This is the runtime type name, so subclasses of PcbBaseDocumentDataObject get their own
        // storage key.
        dataObjectTypeName = FirstObjectUnchecked.GetType().Name;

        BoardParametersViewModelCore = new BoardParameters.BoardParametersViewModel();
    }

    /// <summary>
    /// Reload runs both after all properties load and on each Update, so the inner model always
    /// reflects the current document.
    /// </summary>
    public override void OnAllPropertiesLoaded() => BoardParametersViewModelCore.Reload(FirstObjectUnchecked);

    public override void Update() => BoardParametersViewModelCore.Reload(FirstObjectUnchecked);

    protected override IEnumerable<string> GetSearchableStrings() => BoardParametersViewModelCore.GetSearchableStrings();

    public override string PropAutomationId => "BoardParameters";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    /// <summary>
    /// The search text is pushed into the inner model, which filters its own rows.
    /// </summary>
    protected override void OnSearchTextChanged() => BoardParametersViewModelCore.SearchText = SearchText;

    public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

    public BoardParameters.BoardParametersViewModel BoardParametersViewModelCore { get; }

    public override bool IsInstantUiLoading => true;

    public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
    {
        settingsServiceOut = settingsService;
        dataObjectTypeNameOut = dataObjectTypeName;
    }
}
