/*
 * Drives an editable grid of the parameters that belong to one or more data objects. GetItems
 * serves a single object's parameters, plus any dynamic parameters already available;
 * GetMergedItems builds group-edit wrappers for names that every object shares. Both paths feed
 * ProcessCollection, which refills the same parametersView instance. In show-less mode,
 * ProcessCollection trims the list to favorites, preferred names or the first five, and it keeps
 * parameters that were just added. Favorite names are saved per object type as XML-serialized
 * string sets through the settings service. Dynamic parameters load in the background and trigger
 * a refresh when they change, and the grid's name and value cells are checked for uniqueness,
 * reserved names and "=" reference cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.SCH.Views.Contracts;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.Extenstions;
using DevExpress.Data.Extensions;
using RT_Workspace;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    public class SchParametersCollectionViewModel : BaseSchWrapperGroupEditCollectionViewModel<SchParameterWrapperCollection, ISchParameter>
    {
        /// <summary>
        /// Settings keys stored under SectionName. Regular and dynamic favorites are stored
        /// separately, so a regular parameter and a dynamic one with the same name never share a
        /// favorite flag.
        /// </summary>
        private const string FavoriteParametersKey = "FavoriteParameters";
        private const string FavoriteDynamicParametersKey = "FavoriteDynamicParameters";
        /// <summary>
        /// Size of the list that FirstN mode shows when no favorite or preferred parameter matches.
        /// </summary>
        private const int ParametersCountInShowLessMode = 5;
        private readonly INavigationSchService navigationSchService;
        private readonly ISettingsService settingsService;
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Holds the group-edit wrappers that GetMergedItems rebuilds on every call.
        /// </summary>
        private readonly SchParameterWrapperCollection groupParameters;
        /// <summary>
        /// The single instance that GetItems and GetMergedItems both return. ProcessCollection
        /// clears and refills it in place rather than replacing it.
        /// </summary>
        private readonly SchParameterWrapperCollection parametersView;
        /// <summary>
        /// Names of the parameters currently marked favorite, compared without regard to case. They
        /// are seeded from settings by FillFavoriteState, updated by Parameter_IsFavoriteChanged
        /// and written back as a whole set.
        /// </summary>
        private readonly HashSet<string> favoriteParameters = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        private readonly HashSet<string> favoriteDynamicParameters = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Hash codes of parameters created through AddPredefinedItem. These items stay visible in
        /// show-less mode even when the active filter would hide them, until ShowAll is toggled.
        /// </summary>
        private readonly HashSet<int> addedItems = new HashSet<int>();
        /// <summary>
        /// Sticky filter choice. GetFilteredParameters keeps reusing it while it matches anything
        /// and picks a new one otherwise. It is reset to None when ShowAll turns off, on reload,
        /// after a dynamic load that changed something, and in CleanUp.
        /// </summary>
        private ParameterFilterMode filterMode;
        private bool showAll;
        private bool canShowMore;
        private bool isLoadingDynamicParameters;
        private ICommand validateNameCommand;
        private ICommand validateValueCommand;
        private ICommand navigateToParameterCommand;

        /// <summary>
        /// Favorites are stored per data object type name, so every group of the same type shares
        /// one favorite list.
        /// </summary>
        private string SectionName => ViewModel.DataObjectType?.Name ?? Resources.UnknownText;

        public SchParametersCollectionViewModel(ISchParametrizedGroupViewModel viewModel,
            INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService) : base(viewModel)
        {
            this.navigationSchService = navigationSchService;
            this.settingsService = settingsService;
            this.analyticsService = analyticsService;
            ParametrizedGroupViewModel = viewModel;
            // The collection handed to InitItems is built without the view model, whereas
            // groupParameters and parametersView receive it.
            InitItems(new SchParameterWrapperCollection(ViewModel.DataObjects) { IsGroupUpdate = true });
            groupParameters = new SchParameterWrapperCollection(ViewModel.DataObjects, ViewModel) { IsGroupUpdate = true };
            parametersView = new SchParameterWrapperCollection(ViewModel.DataObjects, ViewModel) { IsGroupUpdate = true };
        }

        #region ShowAll and More

        public bool ShowAll
        {
            get => showAll;
            set
            {
                // Ignoring repeated assignments avoids a needless refresh and the clearing of
                // addedItems.
                if (value == showAll)
                {
                    return;
                }

                // Switching from all back to less forgets the previous filter choice, so the next
                // refresh picks favorites, preferred or first-N again from scratch.
                if (showAll && !value)
                {
                    filterMode = ParameterFilterMode.None;
                }

                showAll = value;
                OnPropertyChanged(nameof(ShowAll));
                RefreshItems();

                // Cleared only after RefreshItems, so the refresh triggered here still shows newly
                // added parameters; later refreshes no longer force them in.
                addedItems.Clear();
            }
        }

        public bool CanShowMore
        {
            get => canShowMore;
            set
            {
                // There is no equality guard here: every assignment raises PropertyChanged,
                // including the reset to false at the start of each ProcessCollection.
                canShowMore = value;
                OnPropertyChanged(nameof(CanShowMore));
            }
        }

        public bool CanShowLessParameters => ParametrizedGroupViewModel.CanShowLessParameters;
        public bool IsLocketByImportToConstraintManager => ParametrizedGroupViewModel.IsLocketByImportToConstraintManager;

        public bool IsLoadingDynamicParameters
        {
            get => isLoadingDynamicParameters;
            private set
            {
                if (isLoadingDynamicParameters == value)
                {
                    return;
                }
                isLoadingDynamicParameters = value;
                OnPropertyChanged(nameof(IsLoadingDynamicParameters));
            }
        }

        /// <summary>
        /// When the group view model knows whether its document is editable, that flag alone
        /// decides, overriding the base rule. It gates add, edit and delete below.
        /// </summary>
        public override bool IsItemEditable => ParametrizedGroupViewModel is ISchDocumentEditable schDocumentEditable
            ? schDocumentEditable.IsDocumentEditable
            : base.IsItemEditable;

        #endregion

        #region Methods

        protected SchParameterWrapperCollection GroupParameters => groupParameters;

        protected readonly ISchParametrizedGroupViewModel ParametrizedGroupViewModel;

        /// <summary>
        /// Resets the filter so the reloaded set is filtered from scratch, then asks each data
        /// object to reload its own parameters; it does not refresh the view itself.
        /// </summary>
        public void ReloadParameters()
        {
            if (ParametrizedGroupViewModel.DataObjects == null)
            {
                return;
            }
            filterMode = ParameterFilterMode.None;
            foreach (var dataObject in ParametrizedGroupViewModel.DataObjects)
            {
                dataObject.ReloadParameters();
            }
        }

        /// <summary>
        /// Fire-and-forget loader started from GetItems and GetMergedItems on every refresh. The
        /// IsLoadingDynamicParameters guard keeps loads from overlapping, and the finally block
        /// always clears it. A refresh runs only when some source reported a change, with the
        /// filter reset so the new parameters can alter the mode choice.
        /// </summary>
        private async void StartLoadingDynamicParameters(IDynamicParametersCollectionSource dynamicParametersSource)
        {
            if (!ShouldLoadDynamicParameters || IsLoadingDynamicParameters)
            {
                return;
            }

            IsLoadingDynamicParameters = true;
            try
            {
                if (await LoadDynamicParametersAsync(dynamicParametersSource))
                {
                    filterMode = ParameterFilterMode.None;
                    RefreshItems();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsLoadingDynamicParameters = false;
            }
        }

        /// <summary>
        /// Loads every dynamic parameter source, repeating while new sources keep appearing. Each
        /// pass builds a fresh cache dictionary that all sources in that pass receive. For example,
        /// pass one loads A and B; if A, B and C exist afterwards, C is new and a second pass loads
        /// all three. If the set is still A, B and C after that, the loop ends. The return value
        /// tells whether any awaited load reported a change.
        /// </summary>
        private static async Task<bool> LoadDynamicParametersAsync(IDynamicParametersCollectionSource dynamicParametersSource)
        {
            var loadedSources = new HashSet<IDynamicParametersSource>();
            var anyChanged = false;

            while (true)
            {
                var sources = dynamicParametersSource.GetDynamicParametersSources().ToArray();
                var sourceCache = new Dictionary<(string sourceKey, string deviceId), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>>();
                var tasks = sources.Select(source => source.LoadDynamicParametersAsync(sourceCache)).ToArray();
                // Tasks that finished synchronously have RanToCompletion status already, so a pass
                // where every source answered from cache ends the loop without awaiting.
                var allCompletedSuccessfully = tasks.All(task => task.Status == TaskStatus.RanToCompletion);
                // Try to fetch all available sources that haven't completed yet. But be optimistic initially.
                if (allCompletedSuccessfully)
                {
                    break;
                }

                var changesArray = await Task.WhenAll(tasks);
                // The change flags are ORed across passes, so a change seen in an early pass is
                // not lost when a later pass reports none.
                anyChanged = anyChanged || changesArray.Any(changed => changed);

                foreach (var source in sources)
                {
                    loadedSources.Add(source);
                }

                // Did more sources become available while we were waiting?
                sources = dynamicParametersSource.GetDynamicParametersSources().ToArray();

                // if all the sources returned have completed already, there is no need to keep checking for more sources.
                if (!sources.Except(loadedSources).Any())
                {
                    break;
                }
            }
            return anyChanged;
        }

        /// <summary>
        /// Assumes every item implements IBaseWrapper, whose SelectionKey identifies the row for
        /// selection restore.
        /// </summary>
        protected override string GetSelectedItemKey(ISchParameter item) => (item as IBaseWrapper).SelectionKey.ToString();

        /// <summary>
        /// Dynamic parameters are loaded only when everything is shown, when a feature switch
        /// forces it, or when favorite dynamic parameters are saved and therefore must be found to
        /// be displayed.
        /// </summary>
        private bool ShouldLoadDynamicParameters => ShowAll || SchFeaturesHelper.ForceLoadDynamicParametersInIPP()
                                                    // load dynamic parameters if favorite dynamic parameters are saved.
                                                    || (GetFavoritesSettings(FavoriteDynamicParametersKey)?.Any() ?? false);

        /// <summary>
        /// Single-collection path. It reads the Parameters property, appends the dynamic parameters
        /// that are available right now (a background load may add more later and refresh), and
        /// filters the result into parametersView. A missing collection returns null and leaves
        /// parametersView untouched.
        /// </summary>
        protected override SchParameterWrapperCollection GetItems()
        {
            var parametersCollection = (SchParameterWrapperCollection)ParametrizedGroupViewModel.GetPropertyValue(nameof(SchParametrizedGroupViewModel.Parameters));
            if (parametersCollection == null)
            {
                return null;
            }

            IReadOnlyCollection<ISchParameter> parameters = parametersCollection;
            if (ParametrizedGroupViewModel is IDynamicParametersCollectionSource dynamicParametersSource)
            {
                StartLoadingDynamicParameters(dynamicParametersSource);
                var dynamicParameters = dynamicParametersSource.GetDynamicParameters();
                if (dynamicParameters != null && dynamicParameters.Any())
                {
                    parameters = parameters.Concat(dynamicParameters).ToArray();
                }
            }

            ProcessCollection(parameters);
            return parametersView;
        }

        /// <summary>
        /// Multi-object path. Change events are suppressed while groupParameters and parametersView
        /// are rebuilt. The object with the most parameters supplies the candidate names, and a
        /// name becomes a group edit only if every object has it. With objects holding {A,B,C} and
        /// {A,C}, only A and C appear.
        /// </summary>
        protected override SchParameterWrapperCollection GetMergedItems()
        {
            using (groupParameters.DeclareSuppressChangeEventsBlock())
            {
                groupParameters.Clear();

                var ownerObject = ParametrizedGroupViewModel.DataObjects.MaxBy(d => d.Parameters.Count);

                foreach (var parameter in ownerObject?.Parameters.ToArray() ?? Array.Empty<ISchParameter>())
                {
                    var parameterWrappers = GetParametersByName(parameter.Name);
                    if (parameterWrappers == null)
                    {
                        // GetParametersByName returns null when at least one data object lacks
                        // this name, so such names are not group-editable.
                        continue;
                    }
                    var groupEdit = new SchParameterWrapperGroupEdit(parameterWrappers, ViewModel.DataObjects, ViewModel, analyticsService);
                    groupParameters.Add(groupEdit);
                }

                // Add dynamic parameters collection
                if (ParametrizedGroupViewModel is IDynamicParametersCollectionSource dynamicParametersSource)
                {
                    StartLoadingDynamicParameters(dynamicParametersSource);
                    var sources = dynamicParametersSource.GetDynamicParametersSources().ToArray();
                    // Dynamic parameters are merged the same way, using the source with the most
                    // dynamic parameters as the name list.
                    var ownerSource = sources.MaxBy(d => d.DynamicParameters.Count);

                    foreach (var parameter in ownerSource?.DynamicParameters.ToArray() ?? Array.Empty<ISchParameter>())
                    {
                        var parameterWrappers = GetParametersByName<DynamicParameterWrapper, IDynamicParametersSource>(parameter.Name, sources, obj => obj.DynamicParameters);
                        if (parameterWrappers == null)
                        {
                            continue;
                        }
                        var groupEdit = new DynamicParameterWrapperGroupEdit(parameterWrappers, ViewModel.DataObjects, ViewModel, analyticsService);
                        groupParameters.Add(groupEdit);
                    }
                }

                ProcessCollection(groupParameters);
            }

            return parametersView;

        }

        /// <summary>
        /// Hooks favorite toggles only when show-less mode exists. Removing the handler before
        /// adding it keeps an item from being subscribed twice when it passes through
        /// ProcessCollection again.
        /// </summary>
        private void SubscribeToIsFavoriteChanges(SchParameterWrapperCollection items)
        {
            if (!CanShowLessParameters)
            {
                return;
            }

            items.OfType<IIsFavoriteInfo>().ForEach(p =>
            {
                p.IsFavoriteChanged -= Parameter_IsFavoriteChanged;
                p.IsFavoriteChanged += Parameter_IsFavoriteChanged;
            });
        }

        /// <summary>
        /// Updates the in-memory set for the item's kind and rewrites the whole set to settings, so
        /// the saved list always mirrors the current favorites.
        /// </summary>
        private void Parameter_IsFavoriteChanged(object? sender, EventArgs e)
        {
            if (sender is not IIsFavoriteInfo isFavoriteInfo || sender is not ISchParameter parameter)
            {
                return;
            }

            var (key, favSet) = sender is IDynamicParameter
                ? (FavoriteDynamicParametersKey, favoriteDynamicParameters)
                : (FavoriteParametersKey, favoriteParameters);

            if (isFavoriteInfo.IsFavorite)
            {
                favSet.Add(parameter.Name);
            }
            else
            {
                favSet.Remove(parameter.Name);
            }

            SaveFavoritesSetting(key, favSet);
        }

        /// <summary>
        /// Fills parametersView, either with the filtered subset (show-less available and ShowAll
        /// off) or with everything, then decides whether a "show more" option is meaningful. A null
        /// collection just empties the view.
        /// </summary>
        private void ProcessCollection(IReadOnlyCollection<ISchParameter> collection)
        {
            CanShowMore = false;
            if (collection == null)
            {
                parametersView.Clear();
                return;
            }

            FillFavoriteState(collection);

            using (parametersView.DeclareSuppressChangeEventsBlock())
            {
                parametersView.Clear();

                var collectionToListView = CanShowLessParameters && !ShowAll
                    ? GetFilteredParameters(collection)
                    : collection;
                foreach (var item in collectionToListView)
                {
                    parametersView.Add(item);
                }

                // Filtered again so CanShowMore is computed the same way whether or not the view
                // was trimmed; the filter mode chosen by the first call makes this call return the
                // same set.
                var parametersList = GetFilteredParameters(collection);

                var addedItemsCount = 0;
                foreach (var item in parametersList)
                {
                    if (item is not null && addedItems.Contains(item.GetHashCode()))
                    {
                        addedItemsCount++;
                    }
                }

                // Forced-in added items are not counted as filter results. For example, with 12
                // parameters, FirstN gives 5, plus 1 added item gives 6 entries; 6 − 1 = 5 < 12,
                // so more can be shown. Three favorites out of 3 parameters give 3 < 3, which is
                // false.
                CanShowMore = parametersList.Count - addedItemsCount < collection.Count;

                SubscribeToIsFavoriteChanges(parametersView);
            }
        }

        /// <summary>
        /// Chooses the show-less subset. The current mode is kept if it yields anything; otherwise
        /// the order is favorites (only if any are remembered), then preferred names, then the
        /// first five, and the chosen mode is stored. Every non-empty result also receives the
        /// newly added items, and an empty input returns an empty array without touching the mode.
        /// </summary>
        private IReadOnlyList<ISchParameter> GetFilteredParameters(IReadOnlyCollection<ISchParameter> collection)
        {
            if (collection.Count == 0)
            {
                return Array.Empty<ISchParameter>();
            }

            var result = new List<ISchParameter>();
            // With mode None, no case matches, result stays empty and the fallback chain below
            // picks a mode.
            switch (filterMode)
            {
                case ParameterFilterMode.Favorite:
                    result = GetFavoriteParams(collection);
                    break;
                case ParameterFilterMode.Preferred:
                    result = GetPreferredParams(collection);
                    break;
                case ParameterFilterMode.FirstN:
                    result = GetFirstNParams(collection);
                    break;
            }

            if (result.Count > 0)
            {
                GetAddedIfRequired(collection, result);
                return result;
            }

            if (favoriteParameters.Any() || favoriteDynamicParameters.Any())
            {
                var favoriteParams = GetFavoriteParams(collection);
                if (favoriteParams.Count > 0)
                {
                    filterMode = ParameterFilterMode.Favorite;
                    GetAddedIfRequired(collection, favoriteParams);
                    return favoriteParams;
                }
            }

            if (collection.Any(item => ParametrizedGroupViewModel.PreferredParameters.Contains(item.Name)))
            {
                result = GetPreferredParams(collection);
                filterMode = ParameterFilterMode.Preferred;
            }
            else
            {
                result = GetFirstNParams(collection);
                filterMode = ParameterFilterMode.FirstN;
            }

            GetAddedIfRequired(collection, result);
            return result;
        }

        /// <summary>
        /// Appends newly added parameters that the filter left out, in collection order and without
        /// duplicates, so a user sees what they just created.
        /// </summary>
        private void GetAddedIfRequired(IReadOnlyCollection<ISchParameter> collection, List<ISchParameter> result)
        {
            if (addedItems.Count > 0)
            {
                foreach (var item in collection)
                {
                    if (addedItems.Contains(item.GetHashCode()) && !result.Contains(item))
                    {
                        result.Add(item);
                    }
                }
            }
        }

        private List<ISchParameter> GetFirstNParams(IReadOnlyCollection<ISchParameter> collection)
        {
            // Takes up to five items in collection order; fewer if the collection is shorter.
            return collection.Take(ParametersCountInShowLessMode).ToList();
        }

        private List<ISchParameter> GetPreferredParams(IReadOnlyCollection<ISchParameter> collection)
        {
            return collection.Where(item => ParametrizedGroupViewModel.PreferredParameters.Contains(item.Name)).ToList();
        }

        private List<ISchParameter> GetFavoriteParams(IReadOnlyCollection<ISchParameter> collection)
        {
            // Requires every item to implement IIsFavoriteInfo; the cast is not guarded.
            return collection.Where(item => ((IIsFavoriteInfo)item).IsFavorite).ToList();
        }

        #endregion

        #region Add/Remove/Edit

        protected override bool CanAddItem(object param) => IsItemEditable && base.CanAddItem(param);

        /// <summary>
        /// Deletion needs every selected row to allow deletion, in addition to editability and the
        /// base checks.
        /// </summary>
        protected override bool CanDeleteItem(object param) => IsItemEditable && CanDeleteAllItems(param) && base.CanDeleteItem(param);

        private bool CanDeleteAllItems(object param)
        {
            // Anything other than a list of selected grid items disables deletion.
            var items = param as List<SelectedGridItem>;
            if (items == null)
            {
                return false;
            }

            return items.ConvertAll(p => p.Item as ISchParameter).All(p => p.CanBeDeleted);
        }

        protected override bool CanEditItem(object param) => IsItemEditable && base.CanEditItem(param);

        /// <summary>
        /// Creates a parameter with the first unused generated name and an empty value in every
        /// selected object, and returns that name as the new item's key.
        /// </summary>
        protected override object AddItem()
        {
            var parameterName = GenerateNewParameterName();

            AddPredefinedItem(parameterName, string.Empty);
            return parameterName;
        }

        /// <summary>
        /// Adds the parameter to each data object inside one transaction, wrapped in BeginUpdate
        /// and EndUpdate; the finally block ends the update even if adding fails. The hash of each
        /// created parameter is recorded so the show-less view keeps it visible.
        /// </summary>
        public void AddPredefinedItem(string name, string value)
        {
            ViewModel?.BeginUpdate();
            try
            {
                ExecuteTrasactChanges(() =>
                {
                    foreach (var dataObject in ParametrizedGroupViewModel.DataObjects)
                    {
                        var parameter = dataObject.AddParameter(name, value);
                        if (parameter != null)
                        {
                            addedItems.Add(parameter.GetHashCode());
                        }
                    }
                });
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }

        protected override void DeleteItem(object param)
        {
            ViewModel?.BeginUpdate();
            try
            {
                base.DeleteItem(param);
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }

        /// <summary>
        /// Looks up the row whose Name equals the given key, then makes it current later, at Render
        /// priority on the UI dispatcher, once the grid has redrawn. If nothing matches, the first
        /// row is made current and null is returned.
        /// </summary>
        protected override ISchParameter GetNewItem(object itemParam)
        {
            var itemIndex = Items.FindIndex(p => object.Equals(p.Name, itemParam));
            var newItem = itemIndex >= 0 ? Items[itemIndex] : null;
            (Application.Current?.Dispatcher as Dispatcher)?.BeginInvoke(DispatcherPriority.Render, new Action(
                () =>
                {
                    CurrentItem = newItem ?? Items?.FirstOrDefault();
                }));
            return newItem;
        }

        #endregion

        #region Parameter Value and Name Editing

        protected IEnumerable<SchParameterWrapper?> GetParametersByName(string propertyName) =>
            GetParametersByName<SchParameterWrapper, ISchParametrizedGroupDataObject>(propertyName, ParametrizedGroupViewModel.DataObjects, obj => obj.Parameters);

        /// <summary>
        /// Collects the parameters named parameterName, ignoring case, from every source. It
        /// returns null as soon as one source has no match, so a non-null result means the name
        /// exists in all sources. Null sources yield an empty list, not null. Matches that are not
        /// of type T are dropped.
        /// </summary>
        protected List<T>? GetParametersByName<T, TSource>(string parameterName, IEnumerable<TSource> sources, Func<TSource, IEnumerable<ISchParameter>> getParameters) where T: ISchParameter
        {
            var result = new List<T>();

            if (sources == null)
            {
                return result;
            }
            
            foreach (var dataObject in sources)
            {
                var parameters = getParameters(dataObject)?.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase)).ToArray() ?? Array.Empty<ISchParameter>();
                if (parameters.Length == 0)
                {
                    return null;
                }

                result.AddRange(parameters.OfType<T>());
            }

            return result;
        }

        /// <summary>
        /// Counts up from 1 and returns the first "&lt;ParameterText&gt; n" that no selected object
        /// already uses. If numbers 1 and 2 are taken in any object, the result uses 3.
        /// </summary>
        private string GenerateNewParameterName()
        {
            var index = 1;
            while (true)
            {
                var name = $"{Resources.ParameterText} {index}";
                if (ParametrizedGroupViewModel.DataObjects.All(d => !d.ExistsParameterName(name)))
                {
                    return name;
                }

                index++;
            }
        }

        /// <summary>
        /// Commands are created on first access and then reused.
        /// </summary>
        public ICommand ValidateNameCommand => validateNameCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateName);
        public ICommand ValidateValueCommand => validateValueCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateValue);

        /// <summary>
        /// An empty value is accepted. A value of "=" plus the current parameter's own name, or one
        /// that leads back to it through a chain of references, is rejected as recursive. Nothing
        /// happens when the grid has no items.
        /// </summary>
        private void ValidateValue(GridCellValidationParameters validationParameter)
        {
            if (!HasItems)
            {
                return;
            }

            var parameterValue = validationParameter.Value as string;
            if (string.IsNullOrEmpty(parameterValue))
            {
                validationParameter.IsValid = true;
                return;
            }

            if ("=" + CurrentItem?.Name == parameterValue)
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterValueHasRecursiveReferenceText;
                return;
            }

            if (HaveRecursion(parameterValue))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterValueHasRecursiveReferenceText;
                return;
            }
            validationParameter.IsValid = true;
        }

        /// <summary>
        /// Follows a chain of "=Name" references through the parameters of all selected objects.
        /// Each step strips leading '=' from the found parameter's value to get the next name. For
        /// example, if the current item is P1 and the value is "=P2", with P2 = "=P3" and P3 =
        /// "=P1", the walk visits P2 and P3, then reaches P1 and reports recursion. The walk ends
        /// with false when a name is not found.
        /// </summary>
        private bool HaveRecursion(string parameterValue)
        {
            // The caller has already rejected empty values, so index 0 exists here.
            if (parameterValue[0] != '=')
            {
                return false;
            }

            var parameters = ParametrizedGroupViewModel?
                .DataObjects?
                .Where(d => d.Parameters != null)
                .SelectMany(d => d.Parameters)
                .ToArray();

            var parameterName = parameterValue?.TrimStart('=');
            var visitedNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            while (parameterName != null)
            {
                // A name seen twice means a cycle that does not pass through the current item,
                // which is still reported as recursion and ends the loop.
                if (!visitedNames.Add(parameterName))
                {
                    return true;
                }

                var parameter = parameters?.FirstOrDefault(x => string.Equals(x.Name, parameterName, StringComparison.InvariantCultureIgnoreCase));
                if (parameter != null)
                {
                    if (string.Equals(parameterName, CurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }

                    parameterName = parameter.Value.TrimStart('=');
                }
                else
                {
                    parameterName = null;
                }
            }

            return false;
        }

        /// <summary>
        /// True when some other parameter already uses the name, ignoring case. Names of the
        /// selected rows are excluded first, so a row being edited does not clash with its own
        /// current name. Parameters without a Container are ignored.
        /// </summary>
        private bool HasParameterBySelectedObjects(string parameterName, IEnumerable<ISchParameter> parameters)
        {
            if (parameters == null || Items?.SelectedItems == null)
            {
                return false;
            }

            return parameters.Where(p => p.Container != null)
                .Select(it => it.Name)
                .Except(Items.SelectedItems.Select(it => it.Name))
                .Any(p => string.Equals(p, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets the message: required name,
        /// unique within the grid, unique across every selected object's parameters, not a system
        /// name, not the CrossRef name when automatic cross-references are on, and not already
        /// referenced as "=name" by some parameter's value.
        /// </summary>
        private void ValidateName(GridCellValidationParameters validationParameter)
        {
            if (!HasItems)
            {
                return;
            }

            var parameterName = validationParameter.Value as string;
            if (string.IsNullOrEmpty(parameterName))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameRequiredText;
                return;
            }

            if (HasParameterBySelectedObjects(parameterName, Items))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueText;
                return;
            }

            if (HasParameterBySelectedObjects(parameterName, ParametrizedGroupViewModel.DataObjects?
                     .Where(d => d.Parameters != null)
                     .SelectMany(d => d.Parameters)))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueWithinSelectedObjectsText;
                return;
            }

            if (IsSystemParameter(parameterName, out var systemParameterName))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent =
                    Resources.CantAddSystemParameterText + " [" + systemParameterName + "]";
                return;
            }
            

            // check if parameter CrossRef already exists and automatic CrossReferences are enabled
            if (string.Equals(parameterName, "CrossRef", StringComparison.OrdinalIgnoreCase) &&
                SchFeaturesHelper.IsAutomaticCrossReferencesEnabled())
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameAlreadyUsedByCrossRefText;
                return;
            }

            // Renaming to a name that some value already points to would silently create a
            // reference, so such names are refused.
            var parameters = ParametrizedGroupViewModel?
                .DataObjects?
                .Where(d => d.Parameters != null)
                .SelectMany(d => d.Parameters);
            
            var recursiveParameter = parameters?.FirstOrDefault(p => "=" + parameterName == p.Value);
            if (recursiveParameter != null)
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameHasRecursiveReferenceText;
                return;
            }

            validationParameter.IsValid = true;
        }

        /// <summary>
        /// Reserved names are "Comment" plus the display value of every TSystemParameterKind
        /// member, compared ignoring case. The out value gives the reserved spelling for the error
        /// message.
        /// </summary>
        private bool IsSystemParameter(string parameterName, out string outParameterName)
        {
            outParameterName = null;

            if (string.Equals("Comment", parameterName, StringComparison.OrdinalIgnoreCase))
            {
                outParameterName = "Comment";
                return true;
            }

            foreach (TSystemParameterKind systemParameterKind in Enum.GetValues(typeof(TSystemParameterKind)))
            {
                if (string.Equals(systemParameterKind.DisplayValue(), parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    outParameterName = systemParameterKind.DisplayValue();
                    return true;
                }
            }
            
            return false;
        }

        #endregion

        #region NavigateToParameter

        /// <summary>
        /// The value column starts visible.
        /// </summary>
        private bool isValueColumnVisible = true;

        public bool IsValueColumnVisible
        {
            get => isValueColumnVisible;
            set
            {
                if (isValueColumnVisible == value)
                {
                    return;
                }
                isValueColumnVisible = value;
                OnPropertyChanged(nameof(IsValueColumnVisible));
            }
        }

        public ICommand NavigateToParameterCommand => navigateToParameterCommand ??= new RelayCommand<ISchParameter>(NavigateToParameter);
        /// <summary>
        /// Navigation is unavailable in dialog mode.
        /// </summary>
        public bool CanNavigateToParameter => !ViewModel.IsDialogMode;

        /// <summary>
        /// Acts only when a parameter is given and either Ctrl key is held; a plain click does
        /// nothing. For a group edit it first navigates to the objects behind every wrapper, then
        /// in all cases to the parent of the clicked parameter.
        /// </summary>
        private void NavigateToParameter(ISchParameter schParameterWrapper)
        {
            var selectOwners = Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl);

            if (schParameterWrapper != default && selectOwners)
            {
                if (schParameterWrapper is SchParameterWrapperGroupEdit)
                {
                    var groupEdit = schParameterWrapper as IWrapperGroupEdit<ISchParameter>;
                    navigationSchService.NavigateToObjects(groupEdit.Wrappers.OfType<INavigableDataObject>(), true, false);
                }

                navigationSchService.NavigateToParentObject((schParameterWrapper as INavigableDataObject));
            }

        }

        #endregion

        #region Settings

        /// <summary>
        /// Marks items whose names appear in the saved favorite lists and records those names in
        /// the in-memory sets. It only sets IsFavorite to true and never clears it. It does nothing
        /// when show-less mode is unavailable or nothing is saved.
        /// </summary>
        private void FillFavoriteState(IReadOnlyCollection<ISchParameter> collection)
        {
            if (!CanShowLessParameters)
            {
                return;
            }

            var favoriteParams = GetFavoritesSettings(FavoriteParametersKey);
            var favoriteDynamicParams = GetFavoritesSettings(FavoriteDynamicParametersKey);
            if (favoriteParams == null && favoriteDynamicParams == null)
            {
                return;
            }

            foreach (var item in collection)
            {
                if (item is not IIsFavoriteInfo isFavoriteInfoItem)
                {
                    continue;
                }

                var (favParams, favSet) = isFavoriteInfoItem is IDynamicParameter
                    ? (favoriteDynamicParams, favoriteDynamicParameters)
                    : (favoriteParams, favoriteParameters);

                if (favParams != null && favParams.Contains(item.Name))
                {
                    favSet.Add(item.Name);
                    isFavoriteInfoItem.IsFavorite = true;
                }
            }
        }

        /// <summary>
        /// Serializes the whole name set to XML text and stores it under the type section and the
        /// key. A serialization or write failure leaves the previous saved value in place.
        /// </summary>
        private void SaveFavoritesSetting(string parametersKey, HashSet<string> parameters)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(HashSet<string>));
                using (var stringWriter = new StringWriter())
                {
                    serializer.Serialize(stringWriter, parameters);
                    settingsService.WriteSection(SectionName, parametersKey, stringWriter.ToString());
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns null when nothing is saved or the text cannot be deserialized. The result is
        /// rewrapped with a case-insensitive comparer, so lookups by name ignore case like the
        /// in-memory sets.
        /// </summary>
        private HashSet<string>? GetFavoritesSettings(string key)
        {
            var savedSettings = settingsService.ReadSection(SectionName, key);
            if (string.IsNullOrEmpty(savedSettings))
            {
                return null;
            }

            try
            {
                var serializer = new XmlSerializer(typeof(HashSet<string>));
                using (var reader = new StringReader(savedSettings))
                {
                    return new HashSet<string>((HashSet<string>)serializer.Deserialize(reader), StringComparer.InvariantCultureIgnoreCase);
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Only the filter choice is reset; favorites and added items are kept.
        /// </summary>
        public void CleanUp()
        {
            filterMode = ParameterFilterMode.None;
        }

        /// <summary>
        /// Adds a parameter with the given name and an empty value, refreshes, and makes it the
        /// only selected row and the current item. Elapsed time is recorded under the add-item
        /// label even when adding fails.
        /// </summary>
        public void AddColorParameter(object param)
        {
            var paramName = param as string;
            if (paramName == null)
            {
                return;
            }

            var stopwatch = ViewModel.StartRecordTime();
            try
            {
                AddPredefinedItem(paramName, string.Empty);
                RefreshItems();
                var newColorParameter = GetNewItem(paramName);
                if (newColorParameter != null)
                {
                    Items.ClearSelectedItems();
                    Items.SelectedItems.Add(newColorParameter);
                    CurrentItem = newColorParameter;
                }
            }
            finally
            {
                ViewModel.StopRecordTime(stopwatch, "AddItemCommand");
            }
        }
        
        /// <summary>
        /// Allowed only for a string name, when adding is allowed and at least one selected object
        /// lacks that name (GetParametersByName returns null).
        /// </summary>
        public bool CanAddColorParameter(object param)
        {
            var paramName = param as string;
            if (paramName == null)
            {
                return false;
            }

            return CanAddItem(param) && GetParametersByName(paramName) == null;
        }
    }
}
