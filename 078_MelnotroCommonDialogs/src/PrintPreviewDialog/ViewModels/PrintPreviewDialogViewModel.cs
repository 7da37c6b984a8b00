/*
 * Backs a WPF print preview dialog: it asks a print-settings repository for one preview page at a
 * time, renders it to a frozen BitmapSource at the current zoom, and exposes paging, zoom, grid,
 * print, copy and export commands to the view. The page shown is CurrentPreviewPage plus
 * StartPageDelta, so the view always counts from zero within the chosen print range. Messenger
 * notifications from other dialog parts mark the preview invalid or reset it, and the reload
 * command regenerates pages and fits the new page to the initial area. Rendering runs through
 * NotifyTaskCompletion with a cancellation token, and each new render cancels the one before it.
 * Dispose cancels any pending render and unregisters from the messenger.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.Properties;
using Melnotro.CommonResources.Mvvm;
using Melnotro.Controls.Wpf;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Point = System.Windows.Point;
using Size = System.Windows.Size;
using WinForms = System.Windows.Forms;


namespace Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels
{
    public sealed class PrintPreviewDialogViewModel
        : NotifyPropertyChangedBase
        , IDisposable
    {
        /// <summary>
        /// Pixels per centimetre at 96 DPI (96 / 2.54), used to turn centimetres into grid spacing.
        /// </summary>
        private const double PixelUnitFactorToCm = 37.7952755905512;
        /// <summary>
        /// Subtracted from both initial dimensions before fitting, so a 600 x 800 area fits the
        /// page into 580 x 780.
        /// </summary>
        private const double PreviewInitialMargin = 20;
        /// <summary>
        /// Grid cell edge in centimetres; with PixelUnitFactorToCm it gives 3 * 37.795 ≈ 113.4
        /// pixels per cell at scale 1.
        /// </summary>
        private const int GridSize = 3;
        private readonly IPrintSettingsRepository repository;
        private readonly IPrintPreviewViewModelFactory factory;
        private bool disposed;
        private int previewHeight;
        private int previewWidth;
        private bool isPreviewInvalid;
        private bool hasPreviewData;
        private bool isPrinting;
        /// <summary>
        /// Holds the page returned by the repository, which is handled as a Metafile, a WPF
        /// BitmapSource or a System.Drawing Image; any other value yields no PreviewSource.
        /// </summary>
        private object previewData;
        private ICommand nextPreviewPageCommand;
        private ICommand prevPreviewCommand;
        private ICommand printCommand;
        private ICommand exportParamsCommand;
        private ICommand zoomInCommand;
        private ICommand zoomOutCommand;
        private ICommand zoomInContextCommand;
        private ICommand copyPreviewCommand;
        private ICommand zoomOutContextCommand;
        private ICommand exportPreviewToImageCommand;
        private ICommand showPrintRegionCommand;
        private ICommand showGridCommand;
        private ICommand changeUnitsCommand;
        private ICommand reloadPreviewCommand;
        private ICommand saveSettingsCommand;
        /// <summary>
        /// Zoom factor applied to PreviewWidth and PreviewHeight; 1 shows the fitted size
        /// unchanged.
        /// </summary>
        private double previewScale = 1;
        /// <summary>
        /// The render in progress or finished for the current page and zoom; each reload replaces
        /// it after cancelling the previous one.
        /// </summary>
        private NotifyTaskCompletion<BitmapSource> previewSource;
        /// <summary>
        /// Zero-based index within the print range, not within the whole document.
        /// </summary>
        private int currentPreviewPage;
        private string title;
        private IConfigurableSection currentSection;

        public event EventHandler<bool> PrintExecuted;
        public event EventHandler ExportParamsExecuted;

        /// <summary>
        /// Builds the section view models and title first, then registers for messenger
        /// notifications, so handlers never run before Sections exists.
        /// </summary>
        public PrintPreviewDialogViewModel(IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
        {
            this.repository = repository;
            this.factory = factory;
            Initialize();
            SubscribeMessenger();
        }

        /// <summary>
        /// Set by the view to the available preview area; FitPreviewSize uses it minus
        /// PreviewInitialMargin.
        /// </summary>
        public double InitialPreviewWidth { get; set; }

        public double InitialPreviewHeight { get; set; }

        public object PreviewData
        {
            get => previewData;
            // Also notifies CanSaveMetaFile, whose value depends on the runtime type of the new
            // data.
            set => SetAndNotifyChangedProperties(ref previewData, value, nameof(CanSaveMetaFile));
        }

        /// <summary>
        /// True while a page is being fetched, and afterwards only if the repository returned a
        /// page.
        /// </summary>
        public bool HasPreviewData
        {
            get => hasPreviewData;
            set => Set(ref hasPreviewData, value);
        }

        public bool CanSaveMetaFile => PreviewData is Metafile;

        /// <summary>
        /// When true, ReloadPreviewCommand becomes executable through CanReloadPreview.
        /// </summary>
        public bool IsPreviewInvalid
        {
            get => isPreviewInvalid;
            set => Set(ref isPreviewInvalid, value);
        }

        public bool IsPrinting
        {
            get => isPrinting;
            set => Set(ref isPrinting, value);
        }

        public int PreviewHeight
        {
            get => previewHeight;
            // Raising ScaledPreviewHeight here keeps the view's scaled size in step with the
            // unscaled fitted height.
            set => SetAndNotifyChangedProperties(ref previewHeight, value, nameof(PreviewHeight), nameof(ScaledPreviewHeight));
        }

        public int PreviewWidth
        {
            get => previewWidth;
            set => SetAndNotifyChangedProperties(ref previewWidth, value, nameof(PreviewWidth), nameof(ScaledPreviewWidth));

        }

        /// <summary>
        /// Cell spacing in scaled pixels; at scale 1.5 it is 1.5 * 3 * 37.795 ≈ 170 pixels.
        /// </summary>
        private double GridCellSize => PreviewScale * GridSize * PixelUnitFactorToCm;

        /// <summary>
        /// The line points and rects below describe one grid cell at the current scale, sized to
        /// the scaled page.
        /// </summary>
        public Point HLineStart => new Point(0, GridCellSize);

        public Point HLineEnd => new Point(ScaledPreviewWidth, GridCellSize);

        public Point VLineStart => new Point(GridCellSize, 0);

        public Point VLineEnd => new Point(GridCellSize, ScaledPreviewHeight);

        public Rect GridHorizontalRect => new Rect(new Size(ScaledPreviewWidth, GridCellSize));

        public Rect GridVerticalRect => new Rect(new Size(GridCellSize, ScaledPreviewHeight));

        /// <summary>
        /// Truncates toward zero, so a small page at a small scale can yield 0, which ZoomOutAction
        /// checks for.
        /// </summary>
        public int ScaledPreviewHeight => (int)(PreviewScale * PreviewHeight);

        public int ScaledPreviewWidth => (int)(PreviewScale * PreviewWidth);

        public double PreviewScale
        {
            get => previewScale;
            // Every grid geometry value and scaled size depends on the scale, so all of them are
            // raised together.
            set => SetAndNotifyChangedProperties(ref previewScale, value
                , nameof(PreviewScale), nameof(ScaledPreviewHeight), nameof(ScaledPreviewWidth), nameof(GridHorizontalRect), nameof(GridVerticalRect)
                , nameof(HLineEnd), nameof(VLineEnd), nameof(HLineStart), nameof(VLineStart));
        }

        public NotifyTaskCompletion<BitmapSource> PreviewSource
        {
            get => previewSource;
            private set => Set(ref previewSource, value);
        }

        public string Title
        {
            get => title;
            set => Set(ref title, value);
        }

        public ObservableCollectionEx<IConfigurableSectionViewModel> Sections { get; private set; }

        public IConfigurableSection CurrentSection
        {
            get => currentSection;
            set => Set(ref currentSection, value);
        }

        public int CurrentPreviewPage
        {
            get => currentPreviewPage;
            // Changing the page only updates the "page X of Y" text; the page itself is loaded by
            // ReloadDifferentPreview.
            set => SetAndNotifyChangedProperties(ref currentPreviewPage, value, nameof(PageOfPagesCountString));
        }

        public bool IsExportToParametersAvailable => repository.IsExportToParametersAvailable;
        /// <summary>
        /// Saving as default is offered only when export to parameters is not.
        /// </summary>
        public bool IsSetAsDefaultAvailable => !IsExportToParametersAvailable && repository.IsSaveAsDefaultAvailable;

        /// <summary>
        /// Adds one because CurrentPreviewPage is zero-based, so index 0 of 5 reads as page 1 of 5.
        /// </summary>
        public string PageOfPagesCountString => string.Format(Resources.PrintPreviewDialog_Preview_PageOf, CurrentPreviewPage + 1, PageCount);

        /// <summary>
        /// Each command is created on first access and cached in its field, so the view always
        /// binds to the same instance.
        /// </summary>
        public ICommand ReloadPreviewCommand => reloadPreviewCommand ??
                                                (reloadPreviewCommand =
                                                    new SimpleCommand(ReloadPreviewCommandAction, CanReloadPreview));

        public ICommand PrintCommand => printCommand ?? (printCommand = new SimpleCommand(PrintCommandAction));

        public ICommand ExportParamsCommand => exportParamsCommand ??
                                               (exportParamsCommand = new SimpleCommand(ExportParamsAction));

        public ICommand NextPreviewPageCommand => nextPreviewPageCommand ??
                                                  (nextPreviewPageCommand =
                                                      new SimpleCommand(GoNextPage, CanGoNextPage));

        public ICommand PreviousPreviewPageCommand => prevPreviewCommand ??
                                                      (prevPreviewCommand =
                                                          new SimpleCommand(GoPreviousPage, CanGoPreviousPage));

        public ICommand ZoomInCommand => zoomInCommand ?? (zoomInCommand = new SimpleCommand(ZoomInAction, CanZoomIn));

        public ICommand ZoomOutCommand =>
            zoomOutCommand ?? (zoomOutCommand = new SimpleCommand(ZoomOutAction, CanZoomOut));

        public ICommand ZoomInContextCommand => zoomInContextCommand ??
                                                (zoomInContextCommand =
                                                    new SimpleCommand(ZoomInContextAction, CanZoomIn));

        public ICommand CopyPreviewCommand => copyPreviewCommand ??
                                              (copyPreviewCommand = new SimpleCommand(CopyPreview));

        public ICommand ZoomOutContextCommand => zoomOutContextCommand ??
                                                 (zoomOutContextCommand =
                                                     new SimpleCommand(ZoomOutContextAction, CanZoomOut));

        public ICommand ExportPreviewToImageCommand => exportPreviewToImageCommand ??
                                                       (exportPreviewToImageCommand =
                                                           new SimpleCommand(SavePreviewToImage));

        /// <summary>
        /// Toggles the repository-backed flag; the setter raises the change notification.
        /// </summary>
        public ICommand ShowPrintRegionCommand => showPrintRegionCommand ??
                                                  (showPrintRegionCommand =
                                                      new SimpleCommand(() => ShowPrintRegion = !ShowPrintRegion));

        public ICommand ShowGridCommand => showGridCommand ?? (showGridCommand = new SimpleCommand(() => ShowGrid = !ShowGrid));

        public ICommand ChangeUnitsCommand => changeUnitsCommand ??
                                              (changeUnitsCommand = new SimpleCommand(ChangeUnits));

        public ICommand SaveSettingsCommand => saveSettingsCommand ??
                                               (saveSettingsCommand = new SimpleCommand(SaveSettings));
        /// <summary>
        /// Saves every setting through the repository.
        /// </summary>
        private void SaveSettings()
        {
            repository.SaveAllSettings();
        }

        /// <summary>
        /// Stored in the repository rather than in this view model, so the value persists with the
        /// print settings.
        /// </summary>
        public bool ShowPrintRegion
        {
            get => repository.ShowPrintRegion;
            set
            {
                repository.ShowPrintRegion = value;
                RaisePropertyChanged(nameof(ShowPrintRegion));
            }
        }

        public bool ShowGrid
        {
            get => repository.ShowGrid;
            set
            {
                repository.ShowGrid = value;
                RaisePropertyChanged(nameof(ShowGrid));
                // Turning the grid off only needs the visibility change; the geometry is refreshed
                // only when it is turned on.
                if(!value)
                {
                    return;
                }

                // Refreshes the grid geometry so a grid shown after zooming uses the current
                // scale.
                RaisePropertyChanged(nameof(ScaledPreviewHeight));
                RaisePropertyChanged(nameof(ScaledPreviewWidth));
                RaisePropertyChanged(nameof(GridHorizontalRect));
                RaisePropertyChanged(nameof(GridVerticalRect));
                RaisePropertyChanged(nameof(VLineStart));
                RaisePropertyChanged(nameof(VLineEnd));
                RaisePropertyChanged(nameof(HLineStart));
                RaisePropertyChanged(nameof(HLineEnd));
            }
        }

        /// <summary>
        /// Asks the repository on every read; ReloadPreviewCommandAction raises a change for it
        /// after regenerating pages.
        /// </summary>
        public bool IsOutJobFirstRun => repository.IsOutJobFirstRun();

        /// <summary>
        /// Number of pages inside the print range, clipped to the document's page count.
        /// </summary>
        public int PageCount
        {
            get
            {
                var printRange = repository.GetPrintRange();
                if (printRange == PrintRange.All)
                {
                    return repository.GetPagesCount();
                }

                var count = repository.GetPagesCount();
                var start = repository.GetStartPage();
                var stop = repository.GetStopPage();
                // A stop page past the end is clipped: 10 pages with range 3 to 15 gives stop 10
                // and 10 - 3 + 1 = 8 pages.
                if (stop > count)
                {
                    stop = count;
                }
                var countDiff = stop - start + 1;
                // An inverted range such as 12 to 10 gives -1, reported as 0 pages.
                return countDiff < 1 ? 0 : countDiff;
            }
        }

        /// <summary>
        /// Offset added to CurrentPreviewPage to reach the repository's page index; range 3 to 8
        /// gives 2, so preview index 0 asks for page index 2.
        /// </summary>
        public int StartPageDelta
        {
            get
            {
                if (repository.GetPrintRange() == PrintRange.All)
                {
                    return 0;
                }

                var start = repository.GetStartPage();
                var stop = repository.GetStopPage();
                // An inverted range shifts nothing, which matches PageCount reporting 0 pages for
                // it.
                if (start > stop)
                {
                    return 0;
                }

                var startDelta = repository.GetStartPage() - 1;
                return startDelta < 1 ? 0 : startDelta;
            }
        }

        /// <summary>
        /// Frees the GDI bitmap handle returned by Bitmap.GetHbitmap once WPF has copied it.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr objectHandle);

        /// <summary>
        /// Writes an enhanced metafile to the named file and returns a handle to the new copy,
        /// which the caller must delete.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CopyEnhMetaFile(IntPtr metafileHandle, string fileName);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteEnhMetaFile(IntPtr metafileHandle);

        /// <summary>
        /// Converts an EMF handle to WMF bytes; called with a null buffer it returns the size
        /// needed.
        /// </summary>
        [DllImport("gdiplus.dll")]
        private static extern uint GdipEmfToWmfBits(IntPtr metafileHandle, uint bufferSize, byte[] buffer, int mappingMode, int flags);

        /// <summary>
        /// Maps the chosen file's extension, case-insensitively, to a GDI+ format; a name without
        /// an extension throws.
        /// </summary>
        private static ImageFormat GetImageFormat(string fileName)
        {
            var extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException("Unable to determine file extension for fileName: " + fileName);
            }

            switch (extension.ToLower())
            {
                case ".bmp":
                    return ImageFormat.Bmp;
                case ".emf":
                    return ImageFormat.Emf;
                case ".wmf":
                    return ImageFormat.Wmf;
                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;
                case ".png":
                    return ImageFormat.Png;
                case ".gif":
                    return ImageFormat.Gif;
                // Unrecognised extensions are saved as PNG.
                default:
                    return ImageFormat.Png;
            }
        }

        /// <summary>
        /// Registers this instance as recipient, so UnsubscribeMessenger must be called with the
        /// same instance to remove the handlers.
        /// </summary>
        public void SubscribeMessenger()
        {
            factory.Messenger.Register<PreviewsCollectionChangedNotificationMessage>(this, OnPreviewsCollectionChangedNotificationMessage);
            factory.Messenger.Register<PreviewSettingsChangedNotificationMessage>(this, OnPreviewSizeChangedNotificationMessage);
            factory.Messenger.Register<PreviewRangeChangedMessage>(this, OnPreviewRangeChangedNotificationMessage);
        }

        public void UnsubscribeMessenger()
        {
            factory.Messenger.Unregister<PreviewsCollectionChangedNotificationMessage>(this, OnPreviewsCollectionChangedNotificationMessage);
            factory.Messenger.Unregister<PreviewSettingsChangedNotificationMessage>(this, OnPreviewSizeChangedNotificationMessage);
            factory.Messenger.Unregister<PreviewRangeChangedMessage>(this, OnPreviewRangeChangedNotificationMessage);
        }

        /// <summary>
        /// A new print range makes the old page index meaningless, so the view returns to the first
        /// page of the range and reloads it.
        /// </summary>
        private void OnPreviewRangeChangedNotificationMessage(PreviewRangeChangedMessage message)
        {
            RaisePropertyChanged(nameof(PageOfPagesCountString));
            // Makes WPF query CanExecute again, since page navigation limits depend on PageCount.
            CommandManager.InvalidateRequerySuggested();
            CurrentPreviewPage = 0;
            InitializePreview();
        }

        /// <summary>
        /// Only marks the preview stale when one exists; the user reloads it through
        /// ReloadPreviewCommand.
        /// </summary>
        private void OnPreviewsCollectionChangedNotificationMessage(PreviewsCollectionChangedNotificationMessage message)
        {
            if (repository.HasPreview)
            {
                IsPreviewInvalid = true;
            }
        }

        private void OnPreviewSizeChangedNotificationMessage(PreviewSettingsChangedNotificationMessage message)
        {
            if (repository.HasPreview)
            {
                IsPreviewInvalid = true;
            }
        }

        /// <summary>
        /// Does nothing when the repository has no preview; the page must be fetched before
        /// fitting, because fitting reads the page's size, and fitting must come before rendering,
        /// because rendering uses the scaled size.
        /// </summary>
        public async void InitializePreview()
        {
            if (!repository.HasPreview)
            {
                return;
            }

            await GetPreviewFromRepository();
            FitPreviewSize(InitialPreviewWidth - PreviewInitialMargin, InitialPreviewHeight - PreviewInitialMargin);
            ReloadPreview();
        }

        /// <summary>
        /// Picks the largest size with the page's aspect ratio that fits the box: an 800 x 1000
        /// page in 580 x 780 has ratio 0.8, above 0.744, so it becomes 580 wide and 580 * 1000 /
        /// 800 = 725 high.
        /// </summary>
        private void FitPreviewSize(double fitToWidth, double fitToHeight)
        {
            if(PreviewData == null)
            {
                return;
            }

            double width = 0;
            double height = 0;
            switch (PreviewData)
            {
                case Metafile metafile:
                    width = metafile.Width;
                    height = metafile.Height;
                    break;
                case BitmapSource bitmapSource:
                    width = bitmapSource.Width;
                    height = bitmapSource.Height;
                    break;
                case Image previewImage:
                    height = previewImage.Height;
                    width = previewImage.Width;
                    break;
            }

            // A page wider in proportion than the box is limited by width, otherwise by height.
            var aspectRatio = width / height;
            var fitAR = fitToWidth / fitToHeight;
            if(aspectRatio > fitAR)
            {
                PreviewHeight = (int)(fitToWidth * height / width);
                PreviewWidth = (int)fitToWidth;
                return;
            }

            PreviewWidth = (int)(fitToHeight * width / height);
            PreviewHeight = (int)fitToHeight;
        }

        /// <summary>
        /// Change events are suppressed while sections are added, so the view sees the filled
        /// collection instead of one notification per section.
        /// </summary>
        private void Initialize()
        {
            Sections = new ObservableCollectionEx<IConfigurableSectionViewModel>();
            using (Sections.DeclareSuppressChangeEventsBlock())
            {
                var availableSections = repository.GetAvailableSections();
                foreach (var section in availableSections)
                {
                    // A section is shown only when the factory builds a view model for it and that
                    // model reports itself available.
                    var vm = factory?.Construct(section, repository);
                    if (vm != null && vm.IsAvailable)
                    {
                        Sections.Add(vm);
                    }
                }
            }

            Title = repository?.GetPrintSettingsTitle();
            // On a first run no pages exist yet, so the preview starts flagged as invalid and the
            // reload command is enabled.
            if (repository.IsOutJobFirstRun()) 
            {
                IsPreviewInvalid = true;
            }
        }

        /// <summary>
        /// Other dialog parts learn about the unit switch through UnitsChangedMessage.
        /// </summary>
        private void ChangeUnits()
        {
            repository.ToggleUnits();
            factory.Messenger.Send(new UnitsChangedMessage(this));
        }

        /// <summary>
        /// IsPrinting is true only while Print runs and is reset even if it throws; the reset
        /// message and PrintExecuted are sent only after a successful print.
        /// </summary>
        private void PrintCommandAction()
        {
            IsPrinting = true;
            try
            {
                repository.Print();
                factory.Messenger.Send(new ResetPrintRangeSettingsMessage(this));
                OnPrintExecuted();
            }
            finally
            {
                IsPrinting = false;
            }
        }

        private void ExportParamsAction()
        {
            OnExportParamsExecuted();
        }

        private bool CanGoPreviousPage()
        {
            return CurrentPreviewPage > 0;
        }

        /// <summary>
        /// With 5 pages the last index is 4, so moving forward is allowed only up to index 3.
        /// </summary>
        private bool CanGoNextPage()
        {
            return CurrentPreviewPage < PageCount - 1;
        }

        private async void GoPreviousPage()
        {
            CurrentPreviewPage = CurrentPreviewPage - 1;
            await ReloadDifferentPreview();
        }

        private async void GoNextPage()
        {
            CurrentPreviewPage = CurrentPreviewPage + 1;
            await ReloadDifferentPreview();
        }

        /// <summary>
        /// Cancels and clears the current render before fetching, so the old page is not shown
        /// while the new one loads; fitSize refits to the initial area, as after regeneration.
        /// </summary>
        private async Task ReloadDifferentPreview(bool fitSize=false)
        {
            PreviewSource?.Cancel();
            PreviewSource = null;
            await GetPreviewFromRepository();
            RaisePropertyChanged(nameof(PageOfPagesCountString));
            if(fitSize)
            {
                FitPreviewSize(InitialPreviewWidth - PreviewInitialMargin, InitialPreviewHeight - PreviewInitialMargin);
            }

            ReloadPreview();
        }

        /// <summary>
        /// HasPreviewData is true during the fetch and then reflects whether a page actually came
        /// back.
        /// </summary>
        private async Task GetPreviewFromRepository()
        {
            HasPreviewData = true;
            PreviewData = await repository.GetPreviewPage(CurrentPreviewPage + StartPageDelta);
            HasPreviewData = PreviewData != null;
        }

        /// <summary>
        /// Starts an asynchronous render of PreviewData at the current scaled size; preview is
        /// passed as the second argument, which zoom uses to hand over the last finished bitmap.
        /// </summary>
        private void ReloadPreview(BitmapSource preview = null)
        {
            PreviewSource?.Cancel();
            switch (PreviewData)
            {
                case Metafile pemf:
                    // Only metafiles are re-rendered at the scaled size; bitmaps and images are
                    // used at their own size and scaled by the view.
                    PreviewSource = new NotifyTaskCompletion<BitmapSource>(c => ProcessMetafile(pemf, ScaledPreviewWidth, ScaledPreviewHeight, c), preview);
                    break;
                case BitmapSource bitmapSource:
                    PreviewSource = new NotifyTaskCompletion<BitmapSource>(c => bitmapSource, preview);
                    break;
                case Image previewImage:
                    PreviewSource = new NotifyTaskCompletion<BitmapSource>(c => GetSource(previewImage), preview);
                    break;
                default:
                    PreviewSource = null;
                    break;
            }
        }

        private bool CanReloadPreview()
        {
            return IsPreviewInvalid;
        }

        /// <summary>
        /// Clears the invalid flag before regenerating so the reload command is disabled at once; a
        /// page index beyond the new page count falls back to the first page.
        /// </summary>
        private async void ReloadPreviewCommandAction()
        {
            IsPreviewInvalid = false;
            repository.RegeneratePages();
            if (CurrentPreviewPage >= PageCount)
            {
                CurrentPreviewPage = 0;
            }

            RaisePropertyChanged(nameof(PageOfPagesCountString));
            await ReloadDifferentPreview(true);
            // Sent after the new page is loaded, so listeners see the regenerated document.
            factory.Messenger.Send(new PagesRegeneratedMessage(this));
            // Recalculate IsOutJobFirstRun and notify UI
            OnPropertyChanged(nameof(IsOutJobFirstRun));
        }

        /// <summary>
        /// Export works only for metafile previews; the filter order decides the extension the
        /// dialog adds, and that extension decides the format.
        /// </summary>
        private void SavePreviewToImage()
        {
            if (!(PreviewData is Metafile pemf))
            {
                return;
            }

            var sb = new StringBuilder();
            sb.Append("PNG (*.png)|*.png|");
            sb.Append("JPEG (*.jpg)|*.jpg|");
            sb.Append("BMP (*.bmp)|*.bmp|");
            sb.Append("GIF (*.gif)|*.gif|");
            sb.Append("WMF (*.wmf)|*.wmf|");
            sb.Append("EMF (*.emf)|*.emf");

            var dialog = new WinForms.SaveFileDialog { Filter = sb.ToString() };
            if (dialog.ShowDialog() == WinForms.DialogResult.Cancel)
            {
                return;
            }
            var format = GetImageFormat(dialog.FileName);
            if (format.Equals(ImageFormat.Emf) || format.Equals(ImageFormat.Wmf))
            {
                // EMF and WMF are written from the vector data through GDI calls instead of
                // Metafile.Save.
                SaveMetafile(pemf, dialog.FileName, format.Equals(ImageFormat.Wmf));
                return;
            }
            // Other formats are rasterised by GDI+ at the metafile's own size, not at the
            // preview's zoom.
            pemf.Save(dialog.FileName, format);
        }

        /// <summary>
        /// Writes the metafile as EMF through CopyEnhMetaFile, or as WMF through GdipEmfToWmfBits
        /// in two calls, first for the size and then for the bytes.
        /// </summary>
        private static void SaveMetafile(Metafile metafile, string fileName, bool asWmf)
        {
            // GDI's MM_ANISOTROPIC mapping mode, which lets the WMF be scaled independently on
            // each axis.
            const int MmAnisotropic = 8;
            // A copy is used because taking the handle leaves the metafile unusable.
            using (var copy = (Metafile)metafile.Clone())
            {
                var hEmf = copy.GetHenhmetafile();
                try
                {
                    if (!asWmf)
                    {
                        // The handle returned for the written copy is not needed and is deleted at
                        // once.
                        DeleteEnhMetaFile(CopyEnhMetaFile(hEmf, fileName));
                        return;
                    }

                    // First call only reports the buffer size.
                    var size = GdipEmfToWmfBits(hEmf, 0, null, MmAnisotropic, 0);
                    var bits = new byte[size];
                    GdipEmfToWmfBits(hEmf, size, bits, MmAnisotropic, 0);
                    File.WriteAllBytes(fileName, bits);
                }
                finally
                {
                    // The EMF handle taken from the clone is freed in every case, including when
                    // writing the file throws.
                    DeleteEnhMetaFile(hEmf);
                }
            }
        }

        /// <summary>
        /// When a visual has keyboard focus, zooming is handed to it as a PreviewKeyDown for
        /// Key.Next; otherwise the preview itself zooms out.
        /// </summary>
        private void ZoomOutContextAction()
        {
            var focusedElement = Keyboard.FocusedElement;
            if (!(focusedElement is Visual v))
            {
                ZoomOutAction();
                return;
            }

            RaiseKeyboardEvent(focusedElement, Key.Next);
        }

        /// <summary>
        /// Same as ZoomOutContextAction, with Key.Prior and zooming in.
        /// </summary>
        private void ZoomInContextAction()
        {
            var focusedElement = Keyboard.FocusedElement;
            if (!(focusedElement is Visual v))
            {
                ZoomInAction();
                return;
            }

            RaiseKeyboardEvent(focusedElement, Key.Prior);
        }

        /// <summary>
        /// Copies the document page currently shown, using the same offset as the preview fetch.
        /// </summary>
        private void CopyPreview()
        {
            repository.CopyCurrentPage(CurrentPreviewPage + StartPageDelta);
        }

        /// <summary>
        /// Builds a PreviewKeyDown event with timestamp 0 for the element's presentation source and
        /// raises it on that element.
        /// </summary>
        private void RaiseKeyboardEvent(IInputElement element, Key pressedKey)
        {
            var keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(element as Visual), 0, pressedKey)
            {
                RoutedEvent = Keyboard.PreviewKeyDownEvent,
            };
            element.RaiseEvent(keyEvent);
        }

        /// <summary>
        /// The last finished bitmap is passed on so it can be used while the render at the new
        /// scale runs.
        /// </summary>
        private void ZoomInAction()
        {
            PreviewScale += repository.ZoomStepSize;
            ReloadPreview(PreviewSource?.Result);
        }

        private void ZoomOutAction()
        {
            // Scale is never taken below zero: at scale 0.1 with step 0.25 nothing happens.
            if(PreviewScale < repository.ZoomStepSize)
            {
                return;
            }

            var previousScale = PreviewScale;
            PreviewScale -= repository.ZoomStepSize;
            // Undoes the step if truncation would make the page 0 pixels, such as a 3-pixel height
            // at scale 0.25.
            if(ScaledPreviewHeight == 0 || ScaledPreviewWidth == 0)
            {
                PreviewScale = previousScale;
                return;
            }

            ReloadPreview(PreviewSource?.Result);
        }

        private bool CanZoomIn() => repository.HasPreview;

        private bool CanZoomOut() => repository.HasPreview;

        /// <summary>
        /// The lock keeps renders of the same metafile from drawing it at the same time; any
        /// failure, cancellation included, yields null instead of an exception.
        /// </summary>
        private BitmapSource ProcessMetafile(Metafile emfMetaFile, int width, int height, CancellationToken cancellationToken)
        {
            if (emfMetaFile == null)
            {
                return null;
            }
            lock (emfMetaFile)
            {
                try
                {
                    return ToBitmapSource(emfMetaFile, width, height, cancellationToken);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Draws the metafile into a new GDI+ bitmap of the requested pixel size and converts it to
        /// a frozen WPF BitmapSource, checking for cancellation between steps.
        /// </summary>
        private BitmapSource ToBitmapSource(Metafile emfMetaFile, int width, int height, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            using (var bitmap = new Bitmap(width, height))
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Matching the metafile's resolution keeps its units mapped the same way when it
                // is drawn into the bitmap.
                bitmap.SetResolution(emfMetaFile.HorizontalResolution, emfMetaFile.VerticalResolution);
                cancellationToken.ThrowIfCancellationRequested();
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    using (var ia = new ImageAttributes())
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // The abort callback returns true once cancellation is requested, which
                        // stops GDI+ drawing part way through the metafile.
                        graphics.DrawImage(emfMetaFile, new Rectangle(0, 0, width, height), 0, 0, emfMetaFile.Width, emfMetaFile.Height, GraphicsUnit.Pixel, ia, callbackdata => cancellationToken.IsCancellationRequested);
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    var hBitmap = bitmap.GetHbitmap();
                    try
                    {
                        // Freezing lets the bitmap made on the render task be used by the UI
                        // thread.
                        var source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        source.Freeze();
                        return source;
                    }
                    finally
                    {
                        // The bitmap is copied into the BitmapSource, so the GDI handle can be
                        // freed even when the copy fails.
                        DeleteObject(hBitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a System.Drawing image to a frozen WPF frame by encoding it as BMP in memory
        /// and decoding it again.
        /// </summary>
        public BitmapSource GetSource(Image image)
        {
            // OnLoad decodes the whole image before Create returns, so the stream is closed here.
            using (var imageMemoryStream = new MemoryStream())
            {
                image.Save(imageMemoryStream, ImageFormat.Bmp);
                var frame = BitmapFrame.Create(imageMemoryStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                frame.Freeze();
                return frame;
            }
        }

        /// <summary>
        /// Safe to call more than once; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            PreviewSource?.Cancel();
            UnsubscribeMessenger();
            disposed = true;
        }

        private void OnPrintExecuted()
        {
            // The bool is true only when export to parameters is unavailable.
            PrintExecuted?.Invoke(this, !IsExportToParametersAvailable);
        }

        private void OnExportParamsExecuted()
        {
            ExportParamsExecuted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restores the stored settings through the repository.
        /// </summary>
        public void RestoreSettings()
        {
            repository.RestoreSettings();
        }
    }

}
