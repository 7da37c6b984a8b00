/*
 * User control for the main properties panel. SetupDataContext pins the view to one document kind,
 * creates a MainViewModel on the first call and reuses it afterwards, and hands the data objects
 * to it. Two one-shot callbacks track loading: the begin-loading callback fires at the end of
 * SetupDataContext, and the loaded callback fires with the current scope when the canvas view
 * raises NotifyTotalTime. Each callback is cleared after it fires. The automation name switches
 * between the normal and loading names as the collection view's loading state changes.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_LoggerInterfaces;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        private const string NormalAutomationName = "Properties Panel";
        private const string LoadingAutomationName = "Properties Panel Loading";

        private readonly IEventAggregator eventAggregator;
        private readonly bool isEmbeddedMode;

        /// <summary>
        /// Both callbacks are replaced on every SetupDataContext call, so a loaded callback that
        /// has not yet fired is dropped when setup runs again.
        /// </summary>
        private Action onPropertiesBeginLoadingAction;
        private Action<string> onPropertiesLoadedAction;

        /// <summary>
        /// Fixed by the first SetupDataContext call that passes a non-empty kind.
        /// </summary>
        private string documentKind;

        public MainView(IExpanderStateDataProvider expanderStateDataProvider, IEventAggregator eventAggregator, ILogger logger, bool isEmbeddedMode)
        {
            this.eventAggregator = eventAggregator;
            this.isEmbeddedMode = isEmbeddedMode;

            ExpanderStateDataProvider = expanderStateDataProvider;

            InitializeComponent();
            PropertiesCollectionView.PropertiesCanvasView.NotifyTotalTime += PropertiesCollectionViewNotifyTotalTime;
            PropertiesCollectionView.PropertiesCanvasView.Logger = logger;
            SetValue(AutomationProperties.NameProperty, NormalAutomationName);
            PropertiesCollectionView.IsLoadingChanged += PropertiesCollectionViewOnIsLoadingChanged;
        }

        public IExpanderStateDataProvider ExpanderStateDataProvider { get; }

        /// <summary>
        /// Returns true when there is no MainViewModel yet, including when DataContext is null.
        /// </summary>
        public bool AllowImmediateDataContextReset =>
            (DataContext as MainViewModel)?.PropertiesCollectionViewModel.AllowImmediateDataContextReset ?? true;
        
        public void SetupDataContext(IDataObject[] dataObjects, string documentKindArg, bool isPlacing, Action propertiesBeginLoadingAction, Action<string> propertiesLoadedAction, bool isPostSelectionFilterExpanded)
        {
            // Example: a first call with "A" stores "A", a later call with "A" proceeds, and a
            // call with "B" throws. An empty argument on the first call leaves the kind unset, so
            // a later call can still set it.
            if (string.IsNullOrEmpty(documentKind))
                documentKind = documentKindArg;
            else if (documentKind != documentKindArg)
                throw new InvalidOperationException("document kind for the view cannot be changed");

            // An existing DataContext is reused as the MainViewModel, and the cast throws if it
            // holds another type.
            var viewModel = GetViewModel(out var viewModelIsCreated);
            onPropertiesBeginLoadingAction = propertiesBeginLoadingAction;
            onPropertiesLoadedAction = propertiesLoadedAction;
            viewModel.SetUp(dataObjects, isPlacing, isPostSelectionFilterExpanded);

            // DataContext is assigned only after SetUp, so the first binding pass sees a view
            // model that already holds the data objects.
            if (viewModelIsCreated)
                DataContext = viewModel;

            // Fires and clears the begin-loading callback, so it runs once per setup.
            NotifyBlockingTime();
        }

        public void SetDefaultFocus(string customPropertyTabName)
        {
            if (DataContext == null)
                return;
            var viewModel = (MainViewModel)DataContext;

            // The custom tab is selected before the canvas view sets default focus.
            if (!string.IsNullOrEmpty(customPropertyTabName))
                viewModel.PropertiesCollectionViewModel.TrySetCustomPropertyTab(customPropertyTabName);

            PropertiesCollectionView.PropertiesCanvasView.SetDefaultFocus();
        }

        /// <summary>
        /// The null-conditional only guards a null DataContext; a DataContext of another type still
        /// makes the cast throw.
        /// </summary>
        public void Update()
        {
            ((MainViewModel)DataContext)?.Update();
        }

        public void Clear()
        {
            if (DataContext == null)
                return;

            // Pending property loading is cancelled before the view model's collection is cleared.
            PropertiesCollectionView.PropertiesCanvasView.CancelCurrentPropertiesLoading();
            ((MainViewModel)DataContext).PropertiesCollectionViewModel.Clear();
        }

        public void ReleaseDataObjects()
        {
            if (DataContext == null)
                return;

            ((MainViewModel)DataContext).PropertiesCollectionViewModel.ReleaseDataObjects();
        }

        private void NotifyBlockingTime()
        {
            if (onPropertiesBeginLoadingAction != null)
            {
                onPropertiesBeginLoadingAction();
                onPropertiesBeginLoadingAction = null;
            }
        }

        /// <summary>
        /// The scope is read when loading finishes, not when setup began. DataContext must be a
        /// MainViewModel by then.
        /// </summary>
        private void PropertiesCollectionViewNotifyTotalTime(object sender, EventArgs e)
        {
            if (onPropertiesLoadedAction != null)
            {
                string scope = ((MainViewModel) DataContext).PropertiesCollectionViewModel.CurrentScope;
                onPropertiesLoadedAction(scope);
                onPropertiesLoadedAction = null;
            }
        }

        /// <summary>
        /// Builds the view model from the stored document kind, which SetupDataContext sets before
        /// calling this.
        /// </summary>
        private MainViewModel GetViewModel(out bool newlyCreated)
        {
            newlyCreated = false;
            if (DataContext != null)
                return (MainViewModel)DataContext;

            var viewModel = new MainViewModel(documentKind, DataStorage.Instance, eventAggregator, isEmbeddedMode);
            newlyCreated = true;
            return viewModel;
        }

        /// <summary>
        /// Gives UI automation a different panel name while properties are loading.
        /// </summary>
        private void PropertiesCollectionViewOnIsLoadingChanged(object sender, EventArgs e)
        {
            SetValue(AutomationProperties.NameProperty, PropertiesCollectionView.IsLoading ? LoadingAutomationName : NormalAutomationName);
        }
    }
}
