/*
 * Code-behind for a XAML Decorator whose ResizingRow height, paired with ResizingGridSplitter, is
 * kept in settings with a default of 150. The constructor loads the markup and passes the control
 * to StorableStateControlHelper with its DataContext. InitializeStorageSettings builds one helper,
 * and RestoreState and SaveState forward to it.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for LibraryFootprintParametersView.xaml
    /// </summary>
    public partial class LibraryFootprintParametersView : Decorator, IStorableStateControl
    {
        /// <summary>
        /// Despite its name, this constant holds this view's own key, which is passed to the
        /// storage helper.
        /// </summary>
        private const string LayerStackTableColumnsViewKey = "LibraryFootprintParametersView";
        private const double DefaultSize = 150d;
        /// <summary>
        /// Null until InitializeStorageSettings first runs, so earlier RestoreState or SaveState
        /// calls do nothing.
        /// </summary>
        private GridRowHeightStorageHelper? gridRowHeightStorageHelper;

        public LibraryFootprintParametersView()
        {
            InitializeComponent();
            StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
        }

        public void InitializeStorageSettings(string className, ISettingsService service)
        {
            if (this.gridRowHeightStorageHelper is null)
            {
                this.gridRowHeightStorageHelper = new GridRowHeightStorageHelper(this.ResizingRow, this.ResizingGridSplitter, service, className, LayerStackTableColumnsViewKey, DefaultSize);
            }
            else
            {
                // Repeat calls keep the first helper and only change its class name.
                this.gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
            }
        }

        public void RestoreState()
        {
            this.gridRowHeightStorageHelper?.RestoreState();
        }

        public void SaveState()
        {
            this.gridRowHeightStorageHelper?.SaveState();
        }
    }
}
