/*
 * Drives a window for reviewing stored image captures grouped by the object they are associated
 * with: a list of those objects, a strip of the chosen one's images, and a preview with caption
 * and extra info for the chosen image. Init must follow construction and SetView, since it
 * supplies the SimulatorManager whose Report.ImagesHelper every refresh reads. Choosing a network
 * rebuilds the strip and selects its first image; clicking, moving or deleting a tile goes through
 * OnImageSelected, which pushes that item's caption, path and info into the preview properties and
 * the selection borders. Reordering and deletion are written back to the ImagesHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.Source_Code;
using static PDNAnalyzer.Source_Code.Report.ImagesHelper;
using PDNAnalyzer.WPF.ViewModel;

namespace PDNAnalyzer.WPF
{

    public class ManageImageCapturesWindowViewModel : ViewModelBase
    {
        private NetworkItemDescription selectedNetwork;
        public ObservableCollection<NetworkItemDescription> AvailableNetworks { get; }
        public NetworkItemDescription SelectedNetwork
        {
            get => selectedNetwork;
            set => SetProperty(ref selectedNetwork, value);
        }


        /// <summary>
        /// Editable copy of the selected image's caption; it reaches the image only when
        /// SaveChangesClick copies it back.
        /// </summary>
        private string selectedImageDescriptionCaptionText;
        public string SelectedImageDescriptionCaptionText
        {
            get => selectedImageDescriptionCaptionText;
            set => SetProperty(ref selectedImageDescriptionCaptionText, value);
        }

        /// <summary>
        /// Holds DependencyProperty.UnsetValue rather than null while nothing is selected, so a
        /// binding on it falls back instead of receiving a path.
        /// </summary>
        public object SelectedImagePath
        {
            get => selectedImagePath;
            set => SetProperty(ref selectedImagePath, value);
        }

        private string selectedImageAdditionalInfo;
        public string SelectedImageAdditionalInfo
        {
            get { return selectedImageAdditionalInfo; }
            set { SetProperty(ref selectedImageAdditionalInfo, value); }
        }

        public Visibility SelectedImageHasAdditionalInfo
        {
            get => selectedImageHasAdditionalInfo;
            set => SetProperty(ref selectedImageHasAdditionalInfo, value);
        }

        /// <summary>
        /// The tile shown in the preview, or null; set through OnImageSelected, and cleared before
        /// a strip rebuild so that the rebuild selects the first tile.
        /// </summary>
        private ImageDescriptionItem selectedImageDescriptionItem;

        public ObservableCollection<ImageDescriptionItem> ImagesBySelectedNet { get; }

        public ICommand SaveChangesCommand { get; }
        public ICommand CloseWindowCommand { get; }

        private ManageImageCapturesWindow ownView;

        private object selectedImagePath = DependencyProperty.UnsetValue;
        private Visibility selectedImageHasAdditionalInfo = Visibility.Hidden;

        /// <summary>
        /// No-op until Init supplies the real callback, so OnClose does nothing rather than failing
        /// if the window closes first.
        /// </summary>
        private Action onCloseAction = () => { };

        private SimulatorManager simulator;

        public ManageImageCapturesWindowViewModel()
        {
            ImagesBySelectedNet = new ObservableCollection<ImageDescriptionItem>();
            AvailableNetworks = new ObservableCollection<NetworkItemDescription>();
            SelectedNetwork = null;

            SaveChangesCommand = new RelayCommand(SaveChangesClick);
            CloseWindowCommand = new RelayCommand(CloseSelfWindow);

            // Subscribed after the initial SelectedNetwork assignment, so construction never runs
            // the refresh while simulator is still null.
            PropertyChanged += ManageImageCapturesWindowViewModel_PropertyChanged;
        }

        public void SetView(ManageImageCapturesWindow ownView)
        {
            this.ownView = ownView;
        }

        /// <summary>
        /// A SelectedNetwork change drops the current selection first, so OnSelectedNetworkChanged
        /// selects the new strip's first image instead of keeping a tile from the old strip.
        /// </summary>
        private void ManageImageCapturesWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedNetwork))
            {
                selectedImageDescriptionItem = null;
                OnSelectedNetworkChanged();
            }
        }

        /// <summary>
        /// Clears the caption and network left from any earlier Init before rebuilding the list; a
        /// given defaultSelectedImageDescription decides the initial network and tile.
        /// </summary>
        public void Init(SimulatorManager simulator, Action onCloseAction,
            ImageDescription defaultSelectedImageDescription)
        {
            this.simulator = simulator;
            this.onCloseAction = onCloseAction;

            SelectedImageDescriptionCaptionText = null;
            SelectedNetwork = null;
            FillNetsList(defaultSelectedImageDescription);
        }

        /// <summary>
        /// Builds one NetworkItemDescription per distinct associated object among managed stored
        /// images, in first-seen order. Example: stored images A(net1), B(net2), C(net1) with B as
        /// default give [net1, net2]; SelectedNetwork becomes net2 as soon as it is seen, which
        /// fills the strip through the change handler, and the final OnImageSelected(B) moves the
        /// selection from net2's first tile to B.
        /// </summary>
        private void FillNetsList(ImageDescription defaultSelectedImageDescription = null)
        {
            AvailableNetworks.Clear();
            HashSet<object> networksSet = new HashSet<object>();
            foreach (var storedImage in simulator.Report.ImagesHelper.StoredImages)
            {
                // Unmanaged images and images without an associated object produce no entry; the
                // set keeps duplicates out.
                if (storedImage.Managing == ManagingType.NoManaged ||
                    storedImage.AssotiatedObject == null ||
                    networksSet.Contains(storedImage.AssotiatedObject))
                {
                    continue;
                }
                
                networksSet.Add(storedImage.AssotiatedObject);
                var networkItemDescription = new NetworkItemDescription(storedImage.AssotiatedObject);
                if (defaultSelectedImageDescription != null &&
                    defaultSelectedImageDescription != null &&
                    SelectedNetwork == null &&
                    defaultSelectedImageDescription.AssotiatedObject == storedImage.AssotiatedObject)
                {
                    SelectedNetwork = networkItemDescription;
                }
                AvailableNetworks.Add(networkItemDescription);
            }

            // Without a matching default the first network is chosen; when called from deletion,
            // SelectedNetwork still holds the old entry, so this does not fire there.
            if (SelectedNetwork == null && AvailableNetworks.Count > 0)
            {
                SelectedNetwork = AvailableNetworks[0];
            }

            // Runs after the network is set so the matching tile already exists; if no tile wraps
            // this description, the selection stays as it was.
            if (defaultSelectedImageDescription != null)
            {
                OnImageSelected(defaultSelectedImageDescription);
            }
        }

        /// <summary>
        /// Rebuilds the strip with new wrappers for the network's probe results and screenshots.
        /// The first image is selected only when selectedImageDescriptionItem was cleared
        /// beforehand; with no network or no images that call gets null and blanks the preview.
        /// </summary>
        private void OnSelectedNetworkChanged()
        {
            ImagesBySelectedNet.Clear();
            ImageDescriptionItem firstImageItem = null;

            if (SelectedNetwork != null)
            {
                var images = simulator.Report.ImagesHelper.FilterStoredImagesByAssotiatedObject(
                    SelectedNetwork.OwnObject, ManagingType.ManagedAsProbeResult, ManagingType.ManagedAsScreenshot);
                foreach (var imageDescription in images)
                {
                    var imageDescriptionItem = new ImageDescriptionItem {ImageDescription = imageDescription};
                    ImagesBySelectedNet.Add(imageDescriptionItem);
                    if (firstImageItem == null)
                    {
                        firstImageItem = imageDescriptionItem;
                    }
                }
            }
            if (selectedImageDescriptionItem == null)
            {
                OnImageSelected(firstImageItem);
            }


        }

        /// <summary>
        /// Arrows offer only moves that exist: in a strip of three the middle tile shows both, the
        /// first only the right arrow, and a single tile neither.
        /// </summary>
        public void OnImageItemMouseHover(ImageDescriptionItem imageDescription)
        {
            imageDescription.ShowLense = Visibility.Visible;
            imageDescription.ShowLeftArrow = ImagesBySelectedNet[0] == imageDescription ? Visibility.Hidden : Visibility.Visible;
            imageDescription.ShowRightArrow = ImagesBySelectedNet[ImagesBySelectedNet.Count -1] == imageDescription ? Visibility.Hidden : Visibility.Visible;
        }

        public void OnImageItemMouseLeave(ImageDescriptionItem imageDescription)
        {
            imageDescription.ShowLense = Visibility.Hidden;
            imageDescription.ShowLeftArrow = Visibility.Hidden;
            imageDescription.ShowRightArrow = Visibility.Hidden;
        }

        /// <summary>
        /// Swaps the ImageDescription held by the two wrappers instead of moving collection items,
        /// calls FullRefresh on both, and has the helper swap the same two images in its stored
        /// ordering.
        /// </summary>
        private void SwitchImagesInList(int numA, int numB)
        {
            // Captured before the swap, because afterwards the selected wrapper holds the other
            // image.
            var selectedDescription = selectedImageDescriptionItem?.ImageDescription;
            var imageDescriptionA = ImagesBySelectedNet[numB].ImageDescription;
            ImagesBySelectedNet[numB].ImageDescription = ImagesBySelectedNet[numA].ImageDescription;
            ImagesBySelectedNet[numB].FullRefresh();
            ImagesBySelectedNet[numA].ImageDescription = imageDescriptionA;
            ImagesBySelectedNet[numA].FullRefresh();
            simulator.Report.ImagesHelper.SwitchImagesOrdering(ImagesBySelectedNet[numA].ImageDescription,
                ImagesBySelectedNet[numB].ImageDescription);
            // Reselects by description so the highlight follows the moved image: strip [X, Y, Z]
            // with X selected, swapping 0 and 1, gives [Y, X, Z] with slot 1 selected. The caption
            // text is restored because reselecting would replace unsaved edits with the stored
            // caption.
            if (selectedImageDescriptionItem == ImagesBySelectedNet[numA] ||
                selectedImageDescriptionItem == ImagesBySelectedNet[numB])
            {
                var captionText = SelectedImageDescriptionCaptionText;
                OnImageSelected(selectedDescription);
                SelectedImageDescriptionCaptionText = captionText;
            }
        }

        /// <summary>
        /// Compares wrappers by reference; -1 means the item is not in the current strip.
        /// </summary>
        public int FindImageOrderIndex(ImageDescriptionItem imageDescription)
        {
            int i = 0;
            foreach (var imageDescriptionItem in ImagesBySelectedNet)
            {
                if (imageDescriptionItem == imageDescription)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        public void MoveImageLeft(ImageDescriptionItem imageDescription)
        {
            var orderNumber = FindImageOrderIndex(imageDescription);
            // Index 0 and the -1 not-found result both leave the strip unchanged.
            if (orderNumber > 0)
            {
                SwitchImagesInList(orderNumber, orderNumber - 1);
            }
        }

        public void MoveImageRight(ImageDescriptionItem imageDescription)
        {
            var orderNumber = FindImageOrderIndex(imageDescription);
            if (orderNumber < ImagesBySelectedNet.Count - 1)
            {
                SwitchImagesInList(orderNumber, orderNumber + 1);
            }
        }

        public void OnImageItemMouseDown(ImageDescriptionItem imageDescription)
        {
            OnImageSelected(imageDescription);
        }

        /// <summary>
        /// A No on the confirmation leaves everything untouched.
        /// </summary>
        public void OnDeleteImageClick(ImageDescriptionItem imageDescription)
        {
            if (Melnotro.Controls.Wpf.MessageBox.Show("Do you really want to delete this image?",
                    "Really?",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation) !=
                MessageBoxResult.Yes)
            {
                return;
            }

            imageDescription.ShowLense = Visibility.Hidden;

            simulator.Report.ImagesHelper.MarkImageAsDeleted(imageDescription.ImageDescription);
            // When the helper reports no stored images left, the user is told and the window
            // closes.
            if (simulator.Report.ImagesHelper.StoredImages.Count == 0)
            {
                System.Windows.MessageBox.Show("No images stored!",
                    "No images stored!",
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop);
                CloseSelfWindow();
                return;
            }
            var availableCount = simulator.Report.ImagesHelper.FilterStoredImagesByAssotiatedObject(
                SelectedNetwork.OwnObject, ManagingType.ManagedAsProbeResult, ManagingType.ManagedAsScreenshot)
                .Count;
            // If the deleted image was the network's last, the list is rebuilt from the remaining
            // stored images and the first network is selected explicitly, because FillNetsList
            // keeps the old SelectedNetwork. Otherwise the same network's strip is rebuilt,
            // clearing the selection first only when it was the deleted tile, so the first tile
            // takes over.
            if (availableCount == 0)
            {
                FillNetsList();
                SelectedNetwork = AvailableNetworks.Count > 0 ? AvailableNetworks[0] : null;
            }
            else
            {
                if (selectedImageDescriptionItem == imageDescription)
                {
                    selectedImageDescriptionItem = null;
                }
                OnSelectedNetworkChanged();
            }
        }


        /// <summary>
        /// Blanks the preview and empties the strip before closing; Close raises the window's
        /// Closed event, whose handler calls OnClose and so the Init callback. Needs SetView to
        /// have supplied ownView.
        /// </summary>
        private void CloseSelfWindow()
        {
            SelectedImagePath = DependencyProperty.UnsetValue;
            ImagesBySelectedNet.Clear();
            ownView.Hide();
            ownView.Close();
        }


        /// <summary>
        /// Maps a description back to its wrapper in the current strip by reference; with no match
        /// nothing changes.
        /// </summary>
        private void OnImageSelected(ImageDescription imageDescription)
        {
            foreach (var imageDescriptionItem in ImagesBySelectedNet)
            {
                if (imageDescriptionItem.ImageDescription == imageDescription)
                {
                    OnImageSelected(imageDescriptionItem);
                    return;
                }
            }
        }

        /// <summary>
        /// Applies a selection: caption, path and extra info come from the wrapper, or become "",
        /// UnsetValue and Hidden when it is null, and only the selected tile's border is shown.
        /// </summary>
        private void OnImageSelected(ImageDescriptionItem imageDescription)
        {
            selectedImageDescriptionItem = imageDescription;

            SelectedImageDescriptionCaptionText = selectedImageDescriptionItem == null
                ? ""
                : selectedImageDescriptionItem.Caption;

            SelectedImagePath = selectedImageDescriptionItem == null
                ? DependencyProperty.UnsetValue
                : selectedImageDescriptionItem.ImagePath;

            SelectedImageHasAdditionalInfo =
                selectedImageDescriptionItem == null ||
                selectedImageDescriptionItem.ImageDescription.AdditionalInfoObject == null
                    ? Visibility.Hidden
                    : Visibility.Visible;

            // Reads the visibility set just above, so its null checks also guard the ToString
            // call.
            SelectedImageAdditionalInfo = SelectedImageHasAdditionalInfo == Visibility.Visible
                ? selectedImageDescriptionItem.ImageDescription.AdditionalInfoObject.ToString()
                : "";

            foreach (var imageDescriptionItem in ImagesBySelectedNet)
            {
                imageDescriptionItem.ShowSelectionBorder =
                    selectedImageDescriptionItem == imageDescriptionItem
                        ? Visibility.Visible
                        : Visibility.Hidden;
            }

        }

        /// <summary>
        /// Copies the edited caption into the selected image only; with no selection the edit is
        /// dropped.
        /// </summary>
        private void SaveChangesClick()
        {
            if (selectedImageDescriptionItem == null)
            {
                return;
            }

            selectedImageDescriptionItem.Caption = SelectedImageDescriptionCaptionText;

        }

        public void OnClose()
        {
            onCloseAction();
        }

        /// <summary>
        /// Per-tile wrapper: the four visibility flags are view state, while Caption and ImagePath
        /// read through to the wrapped ImageDescription.
        /// </summary>
        public class ImageDescriptionItem : ViewModelBase
        {
            private Visibility showLense = Visibility.Hidden;
            private Visibility showLeftArrow = Visibility.Hidden;
            private Visibility showRightArrow = Visibility.Hidden;
            private Visibility showSelectionBorder = Visibility.Hidden;

            public Visibility ShowLense
            {
                get => showLense;
                set => SetProperty(ref showLense, value);
            }

            public Visibility ShowLeftArrow
            {
                get => showLeftArrow;
                set => SetProperty(ref showLeftArrow, value);
            }
            public Visibility ShowRightArrow
            {
                get => showRightArrow;
                set => SetProperty(ref showRightArrow, value);
            }

            public Visibility ShowSelectionBorder
            {
                get => showSelectionBorder;
                set => SetProperty(ref showSelectionBorder, value);
            }

            /// <summary>
            /// Writes through to the ImageDescription and raises the change itself, since this
            /// wrapper stores no caption.
            /// </summary>
            public string Caption
            {
                get => ImageDescription.Caption;
                set
                {
                    ImageDescription.Caption = value;
                    OnPropertyChanged("Caption");
                }
            }

            public string ImagePath => ImageDescription.FullFilePath;

            public void FullRefresh()
            {
                CallAllPropertiesChanged();
            }

            /// <summary>
            /// Plain property with no change notification, so SwitchImagesInList calls FullRefresh
            /// after replacing it.
            /// </summary>
            public ImageDescription ImageDescription { get; set; }
        }

        public class NetworkItemDescription
        {
            public object OwnObject { get; set; }

            public NetworkItemDescription(object ownObject)
            {
                OwnObject = ownObject;
            }

            /// <summary>
            /// A NetworkModel shows its Name, a SimulatorManager shows "System Level", anything
            /// else "Unknown".
            /// </summary>
            public string FieldName
            {
                get
                {
                    if (OwnObject is NetworkModel)
                    {
                        return (OwnObject as NetworkModel).Name;
                    }
                    if (OwnObject is SimulatorManager)
                    {
                        return "System Level";
                    }
                    return "Unknown";
                }
            }
        }
    }
}
