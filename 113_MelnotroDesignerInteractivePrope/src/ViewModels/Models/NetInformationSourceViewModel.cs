/*
 * Collects display parameters for one net holder and decides which of them a collapsed view shows,
 * using favorites stored through the settings service. RegisterNetInformationProperty fills a
 * list. GetAdditionalParametersFiltered marks stored favorites, subscribes to their favorite
 * toggles, and returns either every parameter or a filtered subset while updating CanShowMore.
 * Summarize merges parameter lists from several sources into combined rows for four known
 * parameter names. Toggling a favorite updates the shared favoriteParameters set, writes it as XML
 * under the holder's SourceType and ParametersKey, and recomputes CanShowMore.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using DevExpress.Mvvm.Native;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;

public sealed class NetInformationSourceViewModel : NotifyPropertyChangedBase
{
    /// <summary>
    /// Settings key for the favorites XML; the section is netHolder.SourceType, so favorites are
    /// stored per source type.
    /// </summary>
    public const string ParametersKey = "NetInfoFavoriteParameters";
    /// <summary>
    /// Size of the collapsed view when none of the listed parameters is a favorite.
    /// </summary>
    private const int ParametersCountInShowLessMode = 2;
    private readonly ISettingsService settingsService;
    private readonly IPcbNetHolder netHolder;
    private readonly MeasurementSystem measurementSystem;

    private bool canShowMore;
    private bool showAll;
    
    public event EventHandler CanShowMoreChanged;
    public event EventHandler ShowAllChanged;
    /// <summary>
    /// Case-insensitive favorite names. It gains stored names that appear in a shown collection and
    /// changes on each toggle, and this set is what SaveFavoritesSetting writes.
    /// </summary>
    private readonly HashSet<string> favoriteParameters = new (StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Registered parameters. GetAdditionalParameters returns this same instance, so callers and
    /// the filtering share it.
    /// </summary>
    private readonly List<NetInformationParameterViewModel> parameters = new ();
    
    public NetInformationSourceViewModel(IPcbNetHolder netHolder, MeasurementSystem measurementSystem,
        ISettingsService settingsService)
    {
        this.settingsService = settingsService;
        this.netHolder = netHolder;
        this.measurementSystem = measurementSystem;
    }

    /// <summary>
    /// Returns the value func gives for the first object when every object gives the same value,
    /// ignoring case; otherwise "N/A". Null or empty input and a null common value also give "N/A".
    /// Example: names "GND","gnd" give "GND"; "GND","VCC" give "N/A".
    /// </summary>
    public static string GetNetInfoParamName<T>(IEnumerable<T>? dataObjects, Func<T, string?> func)
    {
        if (dataObjects == null || !dataObjects.Any())
        {
            return "N/A";
        }
        
        var first = dataObjects.FirstOrDefault();
        var signalName = func.Invoke(first);
        
        if (!dataObjects.All(x => string.Equals(func.Invoke(x), signalName, StringComparison.CurrentCultureIgnoreCase)))
        {
            return "N/A";
        }

        return signalName ?? "N/A";
    }
    
    /// <summary>
    /// Intersects the class lists of all objects; null for null or empty input. Example: {A,B} and
    /// {B,C} give [B]. The first object is skipped by reference in the loop because its list seeds
    /// the set, and the result order follows the HashSet.
    /// </summary>
    public static List<string>? GetSharedClasses<T>(IEnumerable<T>? dataObjects, Func<T, List<string>> func) 
        where T : class
    {
        if (dataObjects == null || !dataObjects.Any())
        {
            return null;
        }
        
        var first = dataObjects.FirstOrDefault();
        var sharedClasses = new HashSet<string>(func.Invoke(first));
        
        foreach (var next in dataObjects)
        {
            if(ReferenceEquals(next, first))
            {
                continue;
            }

            sharedClasses.IntersectWith(func.Invoke(next));
        }

        return sharedClasses.ToList();
    }
    
    /// <summary>
    /// True when at least one object satisfies func; null or empty input gives false.
    /// </summary>
    public static bool GetNetInfoParamAvailable<T>(IEnumerable<T>? dataObjects, Func<T, bool> func)
    {
        if (dataObjects == null || !dataObjects.Any())
        {
            return false;
        }
        
        return dataObjects.Any(func);
    }
    
    /// <summary>
    /// Raises CanShowMoreChanged on every assignment, even when the value is unchanged.
    /// </summary>
    public bool CanShowMore
    {
        get => canShowMore;
        set
        {
            canShowMore = value;
            CanShowMoreChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Unlike CanShowMore, raises ShowAllChanged only on an actual change.
    /// </summary>
    public bool ShowAll
    {
        get => showAll;
        set
        {
            if (value == showAll)
            {
                return;
            }

            showAll = value;
            ShowAllChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    
    /// <summary>
    /// Favorite state must be filled before filtering, because GetFavoriteParams reads IsFavorite.
    /// In ShowAll mode CanShowMore keeps its previous value. Example: five parameters and no
    /// favorites give the first two, and CanShowMore becomes true.
    /// </summary>
    public ObservableCollectionEx<NetInformationParameterViewModel> GetAdditionalParametersFiltered()
    {
        var collection = GetAdditionalParameters();

        FillFavoriteState(collection);
        SubscribeToIsFavoriteChanges(collection);
        
        if (ShowAll)
        {
            return new ObservableCollectionEx<NetInformationParameterViewModel>(collection);
        }

        var filtered = GetFilteredParameters(collection);

        CanShowMore = (collection.Count - filtered.Count) > 0;

        return new ObservableCollectionEx<NetInformationParameterViewModel>(filtered);
    }
    
    public List<NetInformationParameterViewModel> GetAdditionalParameters()
    {
        return parameters;
    }

    /// <summary>
    /// Both values are formatted with the holder's measurement system, and the net name comes from
    /// the holder. The raw selected value is kept so that Summarize can combine it. Duplicate keys
    /// are not rejected.
    /// </summary>
    public void RegisterNetInformationProperty<TValue>(string key, IValueFormatter formatter, TValue totalValue, TValue selectedValue,
        ICommand? navigationCommand = null
    )
    {
        parameters.Add(new NetInformationParameterViewModel(key, netHolder.NetName, formatter.FormatValue(selectedValue, measurementSystem), selectedValue, formatter.FormatValue(totalValue, measurementSystem), navigationCommand));
    }

    /// <summary>
    /// Entries of values that are not parameter lists are ignored. This measurementSystem parameter
    /// hides the field and is used only for length. Example: list A has Delay and Length, list B
    /// has Delay, both on net N1; only Delay is checked and yields one combined row.
    /// </summary>
    public object Summarize(object[] values, MeasurementSystem measurementSystem)
    {
        var aggregatedValues = new List<NetInformationParameterViewModel>();
        var result = new ObservableCollectionEx<NetInformationParameterViewModel>();

        var parsed = values.OfType<List<NetInformationParameterViewModel>>().ToList();
        if (parsed.Count == 0)
        {
            return result;
        }

        // Candidate names come from the first shortest list, because a name missing from any list
        // can never qualify.
        var minParamCount = parsed.Min(x => x.Count);
        var anyList = parsed.FirstOrDefault(x => x.Count == minParamCount);
        var parameterNames = new HashSet<string>((anyList?.Select(x => x.Name) ?? Enumerable.Empty<string>())!, StringComparer.InvariantCultureIgnoreCase);
        
        foreach (var param in parameterNames)
        {
            var sameValue = true;
            var parsedParams = new List<NetInformationParameterViewModel>();
            string? commonNetName = null;

            foreach (var current in parsed)
            {
                var currentParam =
                    current.FirstOrDefault(x => string.Equals(param, x.Name, StringComparison.InvariantCultureIgnoreCase));

                // Once a net name is set, a later list must report exactly that net name
                // (case-sensitive); a missing entry or a different net name disqualifies the
                // parameter.
                if (commonNetName != null)
                {
                    if (!string.Equals(currentParam?.NetName, commonNetName))
                    {
                        sameValue = false;
                        break;
                    }
                }

                // An entry that is missing or has net name "N/A" disqualifies the parameter for
                // all lists.
                if ((currentParam != null) && !string.Equals(currentParam.NetName, "N/A"))
                {
                    parsedParams.Add(currentParam);

                    if (commonNetName == null)
                    {
                        commonNetName = currentParam.NetName;
                    }
                }
                else
                {
                    sameValue = false;
                    break;
                }
            }

            if (sameValue && parsedParams.Count > 0)
            {
                // Only delay, length, resistance and max current produce rows, matched
                // case-insensitively against resource strings; other qualifying names are dropped.
                // Max current is combined with MaximizeDoubles and the rest with the Summarize
                // helpers.
                var first = parsedParams.FirstOrDefault();

                if (string.Equals(first?.Name, Properties.Resources.NetInfoEditor_Delay,
                        StringComparison.OrdinalIgnoreCase))
                {
                    var aggregated = NetHolderPrimitiveHelper.SummarizeDoubles(
                        parsedParams.Select(x => x.SelectedRawValue).ToArray());
                    var formatted = DelayFormatter.FormatValue(aggregated);

                    // Combined rows take the first entry's total value, have no navigation command
                    // and cannot be set as favorite.
                    aggregatedValues.Add(new NetInformationParameterViewModel(param, first.NetName, formatted, aggregated, first.TotalValueValue, null){ CanSetToFavorite = false});
                }
                else if (string.Equals(first?.Name, Properties.Resources.NetInfoEditor_Lenght,
                             StringComparison.OrdinalIgnoreCase))
                {
                    var aggregated = NetHolderPrimitiveHelper.SummarizeLongs(
                        parsedParams.Select(x => x.SelectedRawValue).ToArray());
                    var formatted = LengthFormatter.FormatValue(aggregated, measurementSystem);

                    aggregatedValues.Add(new NetInformationParameterViewModel(param, first.NetName, formatted, aggregated, first.TotalValueValue, null){ CanSetToFavorite = false});
                }
                else if (string.Equals(first?.Name, Properties.Resources.NetInfoEditor_Resistance,
                             StringComparison.OrdinalIgnoreCase))
                {
                    var aggregated = NetHolderPrimitiveHelper.SummarizeDoubles(
                        parsedParams.Select(x => x.SelectedRawValue).ToArray());
                    var formatted = ResistanceFormatter.FormatValue(aggregated);

                    aggregatedValues.Add(new NetInformationParameterViewModel(param, first.NetName, formatted, aggregated, first.TotalValueValue, null){ CanSetToFavorite = false});
                }
                else if (string.Equals(first?.Name, Properties.Resources.NetInfoEditor_MaxCurrent,
                             StringComparison.OrdinalIgnoreCase))
                {
                    var aggregated = NetHolderPrimitiveHelper.MaximizeDoubles(
                        parsedParams.Select(x => x.SelectedRawValue).ToArray());
                    var formatted = CurrentFormatter.FormatValue(aggregated);

                    aggregatedValues.Add(new NetInformationParameterViewModel(param, first.NetName, formatted, aggregated, first.TotalValueValue, null){ CanSetToFavorite = false});
                }
            }
        }

        FillFavoriteState(aggregatedValues);
        SubscribeToIsFavoriteChanges(aggregatedValues);
        // Example: shortest list of 3 and 1 combined row gives true.
        CanShowMore = (minParamCount - aggregatedValues.Count) > 0;
        
        return new ObservableCollectionEx<NetInformationParameterViewModel>(aggregatedValues);
    }

    /// <summary>
    /// Does nothing when the section is empty or unreadable. It only sets IsFavorite to true and
    /// never clears it.
    /// </summary>
    private void FillFavoriteState(IList<NetInformationParameterViewModel> collection)
    {
        var favorites = GetFavoritesSettings();

        if (favorites == null)
        {
            return;
        }

        foreach (var parameter in collection)
        {
            if (favorites.Contains(parameter.Name))
            {
                favoriteParameters.Add(parameter.Name);
                parameter.IsFavorite = true;
            }
        }
    }

    /// <summary>
    /// Removing before adding keeps exactly one handler per item across repeated calls.
    /// </summary>
    private void SubscribeToIsFavoriteChanges(IList<NetInformationParameterViewModel> collection)
    {
        collection.ForEach(p =>
        {
            p.IsFavoriteChanged -= NetParamIsFavoriteChanged;
            p.IsFavoriteChanged += NetParamIsFavoriteChanged;
        });
    }

    /// <summary>
    /// After saving, CanShowMore is checked against the registered list, not against rows built by
    /// Summarize; it is true while any registered name is not a favorite.
    /// </summary>
    private void NetParamIsFavoriteChanged(object sender, EventArgs e)
    {
        if (sender is not NetInformationParameterViewModel netParam)
        {
            return;
        }

        if (netParam.IsFavorite)
        {
            favoriteParameters.Add(netParam.Name);
        }
        else
        {
            favoriteParameters.Remove(netParam.Name);
        }

        SaveFavoritesSetting();
        var collection = GetAdditionalParameters();
        CanShowMore = !collection.All(param => favoriteParameters.Contains(param.Name));
    }

    /// <summary>
    /// The whole set is written as one XML string. Serialization or write errors are swallowed, so
    /// the in-memory favorites remain even if nothing was stored.
    /// </summary>
    private void SaveFavoritesSetting()
    {
        try
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));
            
            using (var textWriter = new StringWriter())
            {
                serializer.Serialize(textWriter, favoriteParameters);

                settingsService.WriteSection(netHolder.SourceType, ParametersKey, textWriter.ToString());
            }        
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Returns null for an empty section or when deserialization fails. The result is copied into a
    /// case-insensitive set so lookups match favoriteParameters.
    /// </summary>
    private HashSet<string>? GetFavoritesSettings()
    {
        var section = settingsService.ReadSection(netHolder.SourceType, ParametersKey);
        
        if (string.IsNullOrEmpty(section))
        {
            return null;
        }
        
        try
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));

            using (var textReader = new StringReader(section))
            {
                var favorites = (HashSet<string>)serializer.Deserialize(textReader);

                return new HashSet<string>(favorites, StringComparer.InvariantCultureIgnoreCase);
            }
        }
        catch (Exception)
        {
           
        }

        return null;
    }
    
    /// <summary>
    /// Favorites present in this collection win; if there are none, the first two parameters are
    /// returned. An empty collection gives a new empty list.
    /// </summary>
    private List<NetInformationParameterViewModel> GetFilteredParameters(List<NetInformationParameterViewModel> collection)
    {
        if (collection.Count == 0) return collection.ToList();

        if (favoriteParameters.Any())
        {
            var result = GetFavoriteParams(collection);
            if (result.Count > 0)
            {
                return result;
            }
        }
        
        return GetFirstNParams(collection);
    }

    private List<NetInformationParameterViewModel> GetFirstNParams(IList<NetInformationParameterViewModel> collection)
    {
        return collection.Take(ParametersCountInShowLessMode).ToList();
    }

    private List<NetInformationParameterViewModel> GetFavoriteParams(IList<NetInformationParameterViewModel> collection)
    {
        return collection.Where(item => item.IsFavorite)
            .ToList();
    }
    
    /// <summary>
    /// Shared formatters used by Summarize; only the length formatter takes the measurement system.
    /// </summary>
    public static PcbDelayValueConverter DelayFormatter { get; } = new();
    public static LengthValueConverter LengthFormatter { get; } = new();
    public static PCBResistanceConverter ResistanceFormatter { get; } = new();
    public static PCBCurrentConverter CurrentFormatter { get; } = new();
}
