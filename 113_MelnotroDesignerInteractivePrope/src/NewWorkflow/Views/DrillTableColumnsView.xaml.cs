/*
 * Code-behind for a XAML Decorator whose resizable row height, tied to RowWithGridPanel and
 * ResizingGridSplitter, is stored through a settings service. The constructor loads the markup,
 * then hands the control to StorableStateControlHelper with its DataContext.
 * InitializeStorageSettings creates the storage helper once, and RestoreState and SaveState
 * forward to it.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for DrillTableColumnsView.xaml
    /// </summary>
    public partial class DrillTableColumnsView : Decorator, IStorableStateControl
    {
        private const string DrillTableColumnsViewKey = "DrillTableColumnsView";
        private const double DefaultSize = 140d;
        /// <summary>
        /// Null until InitializeStorageSettings first runs, so earlier RestoreState or SaveState
        /// calls do nothing.
        /// </summary>
        private GridRowHeightStorageHelper? gridRowHeightStorageHelper;

        public DrillTableColumnsView()
        {
            InitializeComponent();
            StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
        }

        public void InitializeStorageSettings(string className, ISettingsService service)
        {
            if (this.gridRowHeightStorageHelper is null)
            {
                this.gridRowHeightStorageHelper = new GridRowHeightStorageHelper(this.RowWithGridPanel, this.ResizingGridSplitter, service, className, DrillTableColumnsViewKey, DefaultSize);
            }
            else
            {
                // Later calls keep the first helper and only change its class name; the service
                // passed again is not used.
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
