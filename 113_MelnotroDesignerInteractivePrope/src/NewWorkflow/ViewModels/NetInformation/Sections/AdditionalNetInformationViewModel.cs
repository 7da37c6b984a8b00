/*
 * Builds the extra net figures (delay, length, and for track, arc, via and accordion selections
 * also max current and resistance) for the selected PCB primitives, and lets the user star
 * parameters as favorites that persist between sessions. Update rebuilds the parameter list on
 * each call and restores stored favorites; delay is filled in later on the dispatcher at idle
 * priority. The filtered view shows either the starred parameters or, if none are starred, the
 * default Delay and Length rows. Favorites are kept in favoriteParameters, serialized as XML
 * through the settings service, and stored under a section named after the selection's primitive
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;

internal class AdditionalNetInformationViewModel : ViewModelBase<PcbPrimitiveDataObject>, INetInformationParameterOwner
{
    private readonly NetInformationViewModel owner;
    /// <summary>
    /// Reads and writes the favorites XML; see GetFavoritesSettings and SaveFavoritesSetting.
    /// </summary>
    private readonly ISettingsService settingsService;

    private readonly PcbDelayValueConverter delayFormatter;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PCBCurrentConverter currentFormatter;
    private readonly PCBResistanceConverter resistanceFormatter;

    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly string sectionName;

    /// <summary>
    /// Names of starred parameters, compared ignoring case. Each change is written back in full by
    /// SaveFavoritesSetting.
    /// </summary>
    private readonly HashSet<string> favoriteParameters = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

    public const string ParametersKey = "NetInfoFavoriteParameters";

    /// <summary>
    /// Rows shown when filtering is on and nothing is starred. The length of this array is also the
    /// threshold in CanFilter.
    /// </summary>
    private static readonly string[] ParametersFilteredByDefault =
    {
        Resources.NetInfoEditor_Delay,
        Resources.NetInfoEditor_Lenght
    };

    private readonly bool allDataObjectsAreOfTheSameType;
    private string netName;
    private string netClassName;
    private bool isFilterOff;
    private bool haveFavorites;
    private string searchText;

    public AdditionalNetInformationViewModel(NetInformationViewModel owner, IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
                                             ISettingsService settingsService,
                                             PcbDelayValueConverter delayFormatter, LengthValueConverter lengthFormatter,
                                             PCBCurrentConverter currentFormatter, PCBResistanceConverter resistanceFormatter,
                                             PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.owner = owner;
        this.settingsService = settingsService;

        this.delayFormatter = delayFormatter;
        this.lengthFormatter = lengthFormatter;
        this.currentFormatter = currentFormatter;
        this.resistanceFormatter = resistanceFormatter;

        this.propertiesSharedData = propertiesSharedData;

        // The base helper is given each object's runtime type. sectionName takes the first
        // object's type name only when this holds, so every primitive type keeps its own
        // favorites, and mixed selections share the "N/A" section.
        this.allDataObjectsAreOfTheSameType = GetIsPropertyValueDefined(o => o.GetType());
        this.sectionName = this.allDataObjectsAreOfTheSameType ? dataObjects[0].GetType().Name : "N/A";

        this.NavigateToNetDetailsCommand = new SimpleCommand(this.NavigateToNetDetails, this.GetCanNavigate);

        this.AdditionalParametersView = new ListCollectionView(this.AdditionalParameters);
        // The view wraps the live collection, so Update and IsFilterOff call Refresh to re-run
        // this predicate.
        this.AdditionalParametersView.Filter += Filter;
    }

    /// <summary>
    /// Shows every row when filtering is off or not possible. Otherwise it shows only the starred
    /// rows, or only Delay and Length if none are starred.
    /// </summary>
    private bool Filter(object obj)
    {
        if (!CanFilter || IsFilterOff)
        {
            return true;
        }

        var targetValue = (NetInformationParameterViewModel)obj;

        if (!haveFavorites)
        {
            return ParametersFilteredByDefault.Contains(targetValue.Name);
        }

        return targetValue.IsFavorite;
    }

    public ICommand NavigateToNetDetailsCommand { get; }

    public ObservableCollectionEx<NetInformationParameterViewModel> AdditionalParameters { get; } = new ObservableCollectionEx<NetInformationParameterViewModel>();

    public ICollectionView AdditionalParametersView { get; }

    /// <summary>
    /// With two rows and no favorites, the filter would hide nothing, so it is offered only when
    /// there are starred rows or more than the two default rows (for example the four rows of a
    /// track selection).
    /// </summary>
    public bool CanFilter => this.haveFavorites || this.AdditionalParameters.Count > ParametersFilteredByDefault.Length;

    public bool IsFilterDisabled => false;

    public bool IsFilterOff
    {
        get => isFilterOff;
        set
        {
            Set(ref isFilterOff, value);
            AdditionalParametersView.Refresh();
        }
    }

    public string SearchText
    {
        get => searchText;
        set => Set(ref searchText, value);
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.NetInfoEditor_Selected;
        yield return Resources.NetInfoEditor_Total;

        foreach (var param in AdditionalParameters)
        {
            yield return param.Name;
            yield return param.SelectedValue;
            yield return param.TotalValue;
        }
    }

    /// <summary>
    /// Rebuilds all rows for the current selection. When the objects span several nets, totals are
    /// passed as -1 for lengths and NaN for current and resistance instead of being computed. The
    /// net names are stored for NavigateToNetDetails.
    /// </summary>
    public void Update(string newNetName, string newNetClassName, bool allDataObjectsHaveSameNet)
    {
        netName = newNetName;
        netClassName = newNetClassName;

        var totalLength = new SmartNumericValue<long>(allDataObjectsHaveSameNet ? this.SumDataObjectsLength() : -1L);
        var selectedLength = new SmartNumericValue<long>(allDataObjectsHaveSameNet ? this.FirstObjectUnchecked.NetLength : -1L);
        var unit = this.FirstObjectUnchecked.MeasurementSystem;
        // The clear and the adds run inside the block returned by
        // DeclareSuppressChangeEventsBlock, which is disposed only once the list is complete.
        using (this.AdditionalParameters.DeclareSuppressChangeEventsBlock())
        {
            this.AdditionalParameters.Clear();

            // Delay starts with null values and gets them from CalculateDelayDeferred, so building
            // the list does not wait for the delay sum.
            var delayParam = new NetInformationParameterViewModel(
                Resources.NetInfoEditor_Delay, "Delay", newNetName, null, null, this, this.NavigateToNetDetailsCommand);

            this.CalculateDelayDeferred(delayParam, allDataObjectsHaveSameNet);

            this.AdditionalParameters.Add(delayParam);

            this.AdditionalParameters.Add(new NetInformationParameterViewModel(
                                             Resources.NetInfoEditor_Lenght, "Length", newNetName,
                                             lengthFormatter.FormatValue(totalLength, unit),
                                             lengthFormatter.FormatValue(selectedLength, unit),
                                             this, this.NavigateToNetDetailsCommand));

            // Current and resistance rows appear only when every object is an accordion, arc,
            // track or via. These two rows get no navigate command.
            if (DataObjectsUnchecked.All(o => o is PcbAccordionDataObject || o is PcbArcDataObject || o is PcbTrackDataObject || o is PcbViaDataObject))
            {
                double maxCurrent = allDataObjectsHaveSameNet ? this.CalculateSelectedCurrent() : double.NaN;
                double currentMaxCurrent = allDataObjectsHaveSameNet ? this.FirstObjectUnchecked.Current : double.NaN;

                double resistance = allDataObjectsHaveSameNet ? this.SumDataObjectsResistance() : double.NaN;
                double currentResistance = allDataObjectsHaveSameNet ? this.FirstObjectUnchecked.Resistance : double.NaN;

                this.AdditionalParameters.Add(new NetInformationParameterViewModel(
                                                 Resources.NetInfoEditor_MaxCurrent, "MaxCurrent", newNetName,
                                                 currentFormatter.FormatValue(maxCurrent, unit),
                                                 currentFormatter.FormatValue(currentMaxCurrent, unit),
                                                 this));

                this.AdditionalParameters.Add(new NetInformationParameterViewModel(
                                                 Resources.NetInfoEditor_Resistance, "Resistance", newNetName,
                                                 resistanceFormatter.FormatValue(resistance, unit),
                                                 resistanceFormatter.FormatValue(currentResistance, unit),
                                                 this));
            }
        }

        // Handlers are attached only after stored favorites are applied, so that setting
        // IsFavorite during the restore does not reach ParamOnIsFavoriteChanged and rewrite the
        // setting.
        this.FillFavoriteState(AdditionalParameters);

        this.haveFavorites = AdditionalParameters.Any(p => p.IsFavorite);

        foreach (var parameter in AdditionalParameters)
        {
            parameter.IsFavoriteChanged += this.ParamOnIsFavoriteChanged;
        }

        this.OnPropertyChanged(nameof(CanFilter));
        this.AdditionalParametersView.Refresh();
    }

    /// <summary>
    /// Runs at ApplicationIdle on the current thread's dispatcher. By then the owner may have
    /// scheduled release of the data objects, or they may be invalid; in that case the callback
    /// returns and the delay row keeps its null values.
    /// </summary>
    public void CalculateDelayDeferred(NetInformationParameterViewModel delayParam, bool allDataObjectsHaveSameNet)
    {
        Dispatcher.CurrentDispatcher.InvokeAsync(() =>
        {
            if (this.owner.IsReleaseDataObjectsScheduled || !DataObjectsValid)
            {
                return;
            }

            double totalDelay = allDataObjectsHaveSameNet ? this.SumDataObjectsDelay() : -1;
            double selectedDelay = allDataObjectsHaveSameNet ? this.FirstObjectUnchecked.Delay : -1;
            var unit = this.FirstObjectUnchecked.MeasurementSystem;
            delayParam.UpdateValues(delayFormatter.FormatValue(totalDelay, unit),
                                    delayFormatter.FormatValue(selectedDelay, unit));
        }, DispatcherPriority.ApplicationIdle);
    }

    /// <summary>
    /// Keeps favoriteParameters in step with a row's star, persists the whole set, and recomputes
    /// haveFavorites, which Filter and CanFilter read.
    /// </summary>
    private void ParamOnIsFavoriteChanged(object sender, EventArgs e)
    {
        if (!(sender is NetInformationParameterViewModel parameterViewModel))
        {
            return;
        }

        if (parameterViewModel.IsFavorite)
        {
            this.favoriteParameters.Add(parameterViewModel.Name);
        }
        else
        {
            this.favoriteParameters.Remove(parameterViewModel.Name);
        }

        this.SaveFavoritesSetting();

        this.haveFavorites = AdditionalParameters.Any(p => p.IsFavorite);
    }

    private double SumDataObjectsDelay()
    {
        try
        {
            // Any OverflowException from the sum is reported as -1, the same value Update uses
            // when the nets differ.
            return DataObjectsChecked.Sum(o => o.NetElementIndividualDelay);
        }
        catch (OverflowException)
        {
            return -1;
        }
    }

    private long SumDataObjectsLength()
    {
        try
        {
            return DataObjectsChecked.Sum(o => o.NetElementIndividualLength);
        }
        catch (OverflowException)
        {
            return -1;
        }
    }

    /// <summary>
    /// Navigation is enabled only in the MultiNet and NetAndSignal display modes.
    /// </summary>
    private bool GetCanNavigate() => this.propertiesSharedData.DisplayMode is PropertiesPanelDisplayMode.MultiNet or PropertiesPanelDisplayMode.NetAndSignal;

    private void NavigateToNetDetails()
    {
        // Uses the net and class names stored by the latest Update.
        PcbHelper.NavigateToNetDetails(this.FirstObjectUnchecked.CurrentBoard, netClassName, netName, false);
    }

    /// <summary>
    /// Chooses how per-object currents combine. For currents 2, 3 and 5: all vias give the max, 5;
    /// all accordions give the sum, 10; any other selection, including one of mixed type, gives the
    /// min, 2.
    /// </summary>
    private double CalculateSelectedCurrent()
    {
        if (this.allDataObjectsAreOfTheSameType)
        {
            if (this.FirstObjectUnchecked is PcbViaDataObject)
            {
                return DataObjectsChecked.Max(o => o.SelectedCurrent);
            }

            if (this.FirstObjectUnchecked is PcbAccordionDataObject)
            {
                return DataObjectsChecked.Sum(o => o.SelectedCurrent);
            }
        }

        return DataObjectsChecked.Min(o => o.SelectedCurrent);
    }

    private double SumDataObjectsResistance()
    {
        try
        {
            return DataObjectsChecked.Sum(o => o.NetElementIndividualResistance);
        }
        catch (OverflowException)
        {
            return double.NaN;
        }
    }

    /// <summary>
    /// Stars each row whose name is in the stored set and adds that name to favoriteParameters. If
    /// nothing is stored, or the stored XML cannot be read, no row is touched.
    /// </summary>
    private void FillFavoriteState(IEnumerable<NetInformationParameterViewModel> collection)
    {
        var storedParameters = this.GetFavoritesSettings();
        if (storedParameters == null)
        {
            return;
        }

        foreach (var paramViewModel in collection)
        {
            if (storedParameters.Contains(paramViewModel.Name))
            {
                this.favoriteParameters.Add(paramViewModel.Name);
                paramViewModel.IsFavorite = true;
            }
        }
    }

    private void SaveFavoritesSetting()
    {
        try
        {
            // Serializes the whole set each time, replacing the previous value under ParametersKey
            // in this type's section. Any failure is ignored, and the in-memory set stays as it
            // is.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));
            using (var textWriter = new System.IO.StringWriter())
            {
                serializer.Serialize(textWriter, this.favoriteParameters);
                this.settingsService.WriteSection(this.sectionName, ParametersKey, textWriter.ToString());
            }
        }
        catch (Exception)
        {
            // do nothing
        }
    }

    private HashSet<string> GetFavoritesSettings()
    {
        var settingXml = this.settingsService.ReadSection(this.sectionName, ParametersKey);
        if (string.IsNullOrEmpty(settingXml))
        {
            return null;
        }

        try
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));
            using (var textReader = new System.IO.StringReader(settingXml))
            {
                // The deserialized set is copied so that lookups ignore case, as they do in
                // favoriteParameters.
                return new HashSet<string>((HashSet<string>)serializer.Deserialize(textReader), StringComparer.InvariantCultureIgnoreCase);
            }
        }
        catch (Exception)
        {
            // do nothing
        }

        // Reached only when deserialization throws. Callers treat this like an empty setting.
        return null;
    }
}
