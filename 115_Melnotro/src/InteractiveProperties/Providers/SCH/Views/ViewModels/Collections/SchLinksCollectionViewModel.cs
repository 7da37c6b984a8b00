/*
 * Builds and maintains the list of links shown for a schematic component, either shortened or
 * complete. Items is built lazily from viewModel.Links by ProcessCollection. It marks links saved
 * as favorites, then refills that same collection with either a filtered subset (favorites or the
 * first five) or every link. UpdateLinks drops the cached list so the next read of Items rebuilds
 * it. Commands add and delete links through the component's data objects and then refresh.
 * Favorite names are saved as XML through the settings service, in a section named after the data
 * object type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Data.Extensions;
using DevExpress.Mvvm.Native;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchLinksCollectionViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Number of links kept in first-N mode, which is used when no link is a favorite.
        /// </summary>
        private const int LinksCountInShowLessMode = 5;
        /// <summary>
        /// Key for the serialized favorite set inside the section given by SectionName.
        /// </summary>
        private const string LinksKey = "FavoriteLinks";

        /// <summary>
        /// Hash codes of wrappers returned by AddLink, matched against GetHashCode of each wrapper.
        /// GetAddedLinkIfRequired appends these links to a shortened list, so a new link stays
        /// visible; the set is cleared whenever ShowAll changes.
        /// </summary>
        private readonly HashSet<int> addedLinkItems = new();
        private readonly SchComponentViewModel viewModel;
        private readonly ISettingsService settingsService;
        /// <summary>
        /// Favorite link names, compared case-insensitively. FillFavoriteState fills it from
        /// settings and Link_IsFavoriteChanged updates it; SaveFavoritesSetting writes the whole
        /// set each time.
        /// </summary>
        private readonly HashSet<string> favoriteLinks = new(StringComparer.InvariantCultureIgnoreCase);

        public SchLinksCollectionViewModel(SchComponentViewModel viewModel, ISettingsService settingsService)
        {
            this.viewModel = viewModel;
            this.settingsService = settingsService;
        }

        private RelayCommand addLinkCommand;
        private RelayCommand deleteLinkCommand;
        private RelayCommand beforeAddLinkCommand;
        private ICommand addLinkItemCommand;
        private SchLinkWrapper currentItem;
        private SchLinkWrapper newLink;
        private bool showAll;
        private bool canShowMore;

        /// <summary>
        /// Invalidating requery makes WPF re-evaluate CanDeleteLink, which depends on a selection
        /// being present.
        /// </summary>
        public SchLinkWrapper CurrentItem
        {
            get => currentItem;

            set
            {
                if (value != currentItem)
                {
                    currentItem = value;
                    CommandManager.InvalidateRequerySuggested();
                    OnPropertyChanged(nameof(CurrentItem));
                }
            }
        }

        public SchLinkWrapper NewLink
        {
            get => newLink;
            set
            {
                newLink = value;
                OnPropertyChanged(nameof(NewLink));
            }
        }

        /// <summary>
        /// Every real change clears the added-link hashes and rebuilds Items. Switching from true
        /// to false also resets filterMode, so GetFilteredParameters chooses the mode again:
        /// Favorite if any favorite matches, otherwise FirstN.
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

                if (showAll && !value)
                {
                    //Reset filter only if user change ShowAll to false when filtered mode is enabled
                    filterMode = ParameterFilterMode.None;
                }

                showAll = value;
                addedLinkItems.Clear();
                OnPropertyChanged(nameof(ShowAll));
                UpdateLinks();
            }
        }

        public bool IsEditable => viewModel.IsEditable;

        /// <summary>
        /// Set by ProcessCollection on each rebuild and by Link_IsFavoriteChanged.
        /// </summary>
        public bool CanShowMore
        {
            get => canShowMore;
            set
            {
                canShowMore = value;
                OnPropertyChanged(nameof(CanShowMore));
            }
        }

        /// <summary>
        /// Without a component view model this defaults to true, so shortened mode stays allowed.
        /// </summary>
        public bool CanShowLessLinks => viewModel?.CanShowLessParameters ?? true;

        /// <summary>
        /// Favorites are stored per data object type name, so components of the same type share
        /// them.
        /// </summary>
        private string SectionName => viewModel?.DataObjectType?.Name ?? Resources.UnknownText;

        private ViewModelWrapperCollection<SchLinkWrapper> items;

        /// <summary>
        /// Rebuilt on the first read after items is set to null. It is null when viewModel.Links is
        /// null. Building it rewrites viewModel.Links in place.
        /// </summary>
        public ViewModelWrapperCollection<SchLinkWrapper> Items
        {
            get
            {
                return items ?? (items = ProcessCollection(viewModel?.Links));
            }
        }

        public ICommand AddLinkCommand
        {
            get
            {
                // AddLink ignores the command parameter and works from the NewLink field.
                return addLinkCommand ?? (addLinkCommand = new(AddLink, _ => IsEditable, nameof(AddLinkCommand), viewModel));
            }
        }

        public ICommand DeleteLinkCommand
        {
            get
            {
                return deleteLinkCommand ?? (deleteLinkCommand = new(DeleteLink, _ => CanDeleteLink(), nameof(DeleteLinkCommand), viewModel));
            }
        }

        public ICommand BeforeAddLinkCommand
        {
            get
            {
                // Prepares an empty NewLink for the view to fill in before AddLinkCommand runs.
                return beforeAddLinkCommand ?? (beforeAddLinkCommand = new(_ =>
                {
                    NewLink = new SchLinkWrapper(string.Empty);
                }, _ => IsEditable, nameof(BeforeAddLinkCommand), viewModel));
            }
        }

        public ICommand AddLinkItemCommand
        {
            get => addLinkItemCommand ?? (addLinkItemCommand = new SimpleCommand(AddLinkItem, CanAddLinkItem));
        }

        private bool CanAddLinkItem()
        {
            return IsEditable;
        }

        /// <summary>
        /// Creates a link with a unique default name and adds it at once, timing the work through
        /// the component view model.
        /// </summary>
        private void AddLinkItem()
        {
            Stopwatch stopwatch = viewModel.StartRecordTime();

            try
            {
                // Uses the default comparer, so name clashes are checked case-sensitively, unlike
                // favoriteLinks.
                HashSet<string> existingLinkNames = new(viewModel?.Links?.Select(x => x.Name) ?? Enumerable.Empty<string>());
                NewLink = new SchLinkWrapper(string.Empty);

                int newLinkNameIndex = 1;
                string newLinkName = Resources.NewLinkText;

                // With the base name and "base 1" already taken, the loop tries "base 1" (index
                // becomes 2), then "base 2", which is free.
                while (existingLinkNames.Contains(newLinkName))
                {
                    newLinkName = $"{Resources.NewLinkText} {newLinkNameIndex}";
                    newLinkNameIndex++;
                }

                NewLink.Name = newLinkName;
                // A non-empty link value is needed, because AddLink skips a link whose Link is
                // empty.
                NewLink.Link = "*";

                AddLink(NewLink);
            }
            finally
            {
                viewModel.StopRecordTime(stopwatch, nameof(AddLinkItemCommand));
            }
        }

        /// <summary>
        /// Does nothing unless NewLink has both a name and a link. The link is added only to the
        /// first data object. Items is then rebuilt, and the added hash keeps the link in a
        /// shortened list. A match found at a position above 0 is selected; a match at position 0
        /// or no match (-1) selects the last item instead.
        /// </summary>
        private void AddLink(object param)
        {
            if (newLink != null && !string.IsNullOrEmpty(newLink.Name) && !string.IsNullOrEmpty(newLink.Link))
            {
                SchLinkWrapper addedLink =
                    viewModel.DataObjects.FirstOrDefault()?.AddLink(newLink.Name, newLink.Link);

                if (addedLink != null)
                {
                    addedLinkItems.Add(addedLink.GetHashCode());
                }

                UpdateLinks();
                int index = Items.FindIndex(l => string.Equals(l.Name, newLink.Name));

                if (index > 0)
                {
                    SchLinkWrapper item = Items[index];

                    // Selection runs later at Background priority, after higher-priority
                    // dispatcher work has been processed.
                    Application.Current?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        () =>
                        {
                            CurrentItem = item;
                        });
                }
                else
                {
                    Application.Current?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        () =>
                        {
                            CurrentItem = Items?.LastOrDefault();
                        });
                }
            }
        }

        /// <summary>
        /// Expects the grid's selected rows as SelectedGridItem objects; any other parameter does
        /// nothing. Each selected link is removed from every data object, and in dialog mode also
        /// from Items directly. Selection then moves to the row before the lowest selected index.
        /// For example, rows 2 and 4 select Items[1]; deleting row 0 asks for index -1, finds
        /// nothing, and clears the selection.
        /// </summary>
        private void DeleteLink(object param)
        {
            List<SelectedGridItem> collection = (param as IEnumerable<SelectedGridItem>)?.ToList();

            if (collection != null)
            {
                int minIndex = collection.Select(p => p.Index).Min();

                foreach (SelectedGridItem item in collection)
                {
                    foreach (SchComponentDataObject dataObject in viewModel.DataObjects)
                    {
                        SchLinkWrapper link = item.Item as SchLinkWrapper;
                        dataObject.RemoveLink(link);
                        if (viewModel.IsDialogMode)
                        {
                            Items.Remove(link);
                        }
                    }
                }

                CurrentItem = Items.TryGetValue(minIndex - 1, out var previousLink) ? previousLink : null;

                // Items is rebuilt only in placing or primitive-defaults mode.
                if (viewModel.IsPlacing || viewModel.IsPrimitiveDefaults)
                {
                    UpdateLinks();
                }
            }
        }

        /// <summary>
        /// The change notification makes bound views read Items again, which rebuilds it through
        /// ProcessCollection.
        /// </summary>
        private void UpdateLinks()
        {
            items = null;
            OnPropertyChanged(nameof(Items));
        }

        private bool CanDeleteLink()
        {
            return IsEditable && CurrentItem != null;
        }

        /// <summary>
        /// Appends added links that are not already listed, in source order, after the filtered
        /// ones.
        /// </summary>
        private void GetAddedLinkIfRequired(ViewModelWrapperCollection<SchLinkWrapper> sourceCollection, List<SchLinkWrapper> collection)
        {
            if (addedLinkItems.Count > 0)
            {
                //Take only add Added links which Hash is in addedLinkItems.
                foreach (SchLinkWrapper sourceLink in sourceCollection)
                {
                    if (addedLinkItems.Contains(sourceLink.GetHashCode()) && !collection.Contains(sourceLink))
                    {
                        collection.Add(sourceLink);
                    }
                }
            }
        }

        public void NotifyPropertiesChanged()
        {
            OnPropertyChanged(nameof(Items));
            // Reading Items here rebuilds it if the cache was dropped.
            Items?.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Only the three relay commands are suspended; AddLinkItemCommand is a SimpleCommand and
        /// is not affected.
        /// </summary>
        public void SuspendCommands()
        {
            addLinkCommand?.Suspend();
            beforeAddLinkCommand?.Suspend();
            deleteLinkCommand?.Suspend();
        }

        public void ResumeCommands()
        {
            addLinkCommand?.Resume();
            beforeAddLinkCommand?.Resume();
            deleteLinkCommand?.Resume();
        }

        /// <summary>
        /// Drops the cache without raising a change notification, unlike UpdateLinks.
        /// </summary>
        public void ClearItems()
        {
            items?.ClearSelectedItems();
            items = null;
        }

        /// <summary>
        /// The suppression block goes into the caller's list, so the caller chooses when to dispose
        /// it. Cleanup runs even when no list is given.
        /// </summary>
        public void DisposeItems(List<IDisposable> suppressionList)
        {
            if (suppressionList != null && items != null)
            {
                suppressionList.Add(items.DeclareSuppressChangeEventsBlock());
            }

            items?.Cleanup();
        }

        /// <summary>
        /// Kept between rebuilds. None means the next GetFilteredParameters call chooses a mode.
        /// </summary>
        private ParameterFilterMode filterMode = ParameterFilterMode.None;

        /// <summary>
        /// Marks saved favorites, picks the visible subset, computes CanShowMore, and refills the
        /// source collection with that subset. CanShowMore is true when the shortened list, minus
        /// added links, is smaller than the full list. For example, 8 links with no favorites give
        /// the first 5, one of them added: 5 - 1 = 4 &lt; 8, so true. With 3 links that are all
        /// favorites, 3 - 0 &lt; 3 is false.
        /// </summary>
        private ViewModelWrapperCollection<SchLinkWrapper> ProcessCollection(ViewModelWrapperCollection<SchLinkWrapper> sourceCollection)
        {
            if (sourceCollection == null)
            {
                return null;
            }

            FillFavoriteState(sourceCollection);

            List<SchLinkWrapper> processedCollection = CanShowLessLinks && !ShowAll ?
                GetFilteredParameters(sourceCollection) :
                sourceCollection.ToList();

            // Always computed, even when every link is shown, because CanShowMore depends on it;
            // the call may also set filterMode.
            List<SchLinkWrapper> inversedCollection = GetFilteredParameters(sourceCollection);

            int inversedAddedParamCount = 0;

            foreach (SchLinkWrapper link in inversedCollection)
            {
                if (link == null)
                {
                    continue;
                }

                if (addedLinkItems.Contains(link.GetHashCode()))
                {
                    inversedAddedParamCount++;
                }
            }

            CanShowMore = inversedCollection.Count - inversedAddedParamCount < sourceCollection.Count;
            // The shared collection is rewritten in place, so the returned object is
            // viewModel.Links itself.
            sourceCollection.Clear();
            sourceCollection.AddRange(processedCollection);
            // Handlers are reattached on every rebuild; the unsubscribe first prevents duplicate
            // handlers.
            SubscribeToIsFavoriteChanges(sourceCollection);

            return sourceCollection;
        }

        /// <summary>
        /// Tries the current mode first. If that gives nothing, it switches to Favorite when some
        /// saved favorite matches, or to FirstN when there are no favorites. If favorites exist but
        /// none match, the full list is returned and the mode is left as it was.
        /// </summary>
        private List<SchLinkWrapper> GetFilteredParameters(ViewModelWrapperCollection<SchLinkWrapper> sourceCollection)
        {
            if (sourceCollection.Count == 0)
            {
                return new List<SchLinkWrapper>();
            }

            List<SchLinkWrapper> collection = sourceCollection.ToList();
            List<SchLinkWrapper> filteredCollection = new List<SchLinkWrapper>();

            switch (filterMode)
            {
                case ParameterFilterMode.Favorite:
                    filteredCollection = GetFavoriteLinks(collection);
                    break;
                case ParameterFilterMode.FirstN:
                    filteredCollection = GetFirstNLinks(collection);
                    break;
            }

            if (filteredCollection.Count > 0)
            {
                GetAddedLinkIfRequired(sourceCollection, filteredCollection);
                return filteredCollection;
            }

            if (favoriteLinks.Any())
            {
                filteredCollection = GetFavoriteLinks(collection);

                if (filteredCollection.Count > 0)
                {
                    filterMode = ParameterFilterMode.Favorite;
                    GetAddedLinkIfRequired(sourceCollection, filteredCollection);
                    return filteredCollection;
                }
            }
            else
            {
                filteredCollection = GetFirstNLinks(collection);
                filterMode = ParameterFilterMode.FirstN;
                GetAddedLinkIfRequired(sourceCollection, filteredCollection);
                return filteredCollection;
            }

            GetAddedLinkIfRequired(sourceCollection, filteredCollection);

            return collection;
        }

        private List<SchLinkWrapper> GetFirstNLinks(List<SchLinkWrapper> collection)
        {
            return collection.Take(LinksCountInShowLessMode).ToList();
        }

        private List<SchLinkWrapper> GetFavoriteLinks(List<SchLinkWrapper> collection)
        {
            // The cast assumes every wrapper implements IIsFavoriteInfo, as FillFavoriteState also
            // relies on.
            return collection.Where(item => ((IIsFavoriteInfo)item).IsFavorite).ToList();
        }

        private void SubscribeToIsFavoriteChanges(ViewModelWrapperCollection<SchLinkWrapper> items)
        {
            // Favorite tracking matters only when a shortened list is allowed.
            if (!CanShowLessLinks)
            {
                return;
            }

            items.OfType<IIsFavoriteInfo>().ForEach(p =>
            {
                p.IsFavoriteChanged -= Link_IsFavoriteChanged;
                p.IsFavoriteChanged += Link_IsFavoriteChanged;
            });
        }

        /// <summary>
        /// Updates the favorite names and saves them. CanShowMore becomes false only when every
        /// item in Items is a favorite. Reading Items here may rebuild it if the cache was dropped.
        /// </summary>
        private void Link_IsFavoriteChanged(object sender, EventArgs e)
        {
            if (sender is not IIsFavoriteInfo isFavoriteInfo || sender is not SchLinkWrapper link)
            {
                return;
            }

            if (isFavoriteInfo.IsFavorite)
            {
                favoriteLinks.Add(link.Name);
            }
            else
            {
                favoriteLinks.Remove(link.Name);
            }

            SaveFavoritesSetting();

            if (Items != null)
            {
                if (Items.OfType<IIsFavoriteInfo>().All(x => x.IsFavorite))
                {
                    CanShowMore = false;
                    return;
                }
            }

            CanShowMore = true;
        }

        /// <summary>
        /// Writes the whole set as XML. Any failure is swallowed, so the change is then kept only
        /// in memory.
        /// </summary>
        private void SaveFavoritesSetting()
        {
            try
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));

                using (System.IO.StringWriter writer = new System.IO.StringWriter())
                {
                    serializer.Serialize(writer, favoriteLinks);
                    settingsService.WriteSection(SectionName, LinksKey, writer.ToString());
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Only adds names to favoriteLinks; saved names of links missing from this collection are
        /// not loaded. Without saved data, nothing is marked.
        /// </summary>
        private void FillFavoriteState(ViewModelWrapperCollection<SchLinkWrapper> collection)
        {
            if (!CanShowLessLinks)
            {
                return;
            }

            var data = GetFavoritesSettings();

            if(data == null)
            {
                return;
            }

            foreach (SchLinkWrapper item in collection)
            {
                if (item == null)
                {
                    continue;
                }

                IIsFavoriteInfo link = item;

                if (data.Contains(item.Name))
                {
                    favoriteLinks.Add(item.Name);
                    link.IsFavorite = true;
                }
            }
        }

        /// <summary>
        /// Returns null for empty or unreadable settings. The deserialized set is copied into a set
        /// with the same case-insensitive comparer as favoriteLinks.
        /// </summary>
        private HashSet<string> GetFavoritesSettings()
        {
            var result = settingsService.ReadSection(SectionName, LinksKey);

            if (string.IsNullOrEmpty(result))
            {
                return null;
            }

            try
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HashSet<string>));

                using (System.IO.StringReader reader = new System.IO.StringReader(result))
                {
                    return new HashSet<string>((HashSet<string>)serializer.Deserialize(reader), StringComparer.InvariantCultureIgnoreCase);
                }
            }
            catch (Exception)
            {
                //ignore
            }

            return null;
        }
    }
}
