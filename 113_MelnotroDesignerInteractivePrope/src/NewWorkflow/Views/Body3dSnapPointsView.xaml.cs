/*
 * Stores and restores the height of the grid row sized by ResizingGridSplitter through a
 * GridRowHeightStorageHelper, keyed by this view's key and a class name. The constructor passes
 * the view to StorableStateControlHelper.FeedSettingsDataFromDataContext.
 * InitializeStorageSettings must run before RestoreState or SaveState, which do nothing until
 * then.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class Body3dSnapPointsView : IStorableStateControl
	{
		private const string Body3dSnapPointsViewKey = "Body3dSnapPointsView";
		private const double DefaultSize = 140;

		private GridRowHeightStorageHelper gridRowHeightStorageHelper;

		#region Constructors

		public Body3dSnapPointsView()
		{
			InitializeComponent();
			StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
		}

		#endregion

		#region Public methods

		public void InitializeStorageSettings(string className, ISettingsService service)
		{
			// The first call creates the helper with the given settings service; later calls keep
			// that service and only switch the class name.
			if (gridRowHeightStorageHelper == null)
			{
				gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithGridPanel, ResizingGridSplitter, service, className, Body3dSnapPointsViewKey, DefaultSize);
			}
			else
			{
				gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
			}
		}

		public void RestoreState()
		{
			gridRowHeightStorageHelper?.RestoreState();
		}

		public void SaveState()
		{
			gridRowHeightStorageHelper?.SaveState();
		}

		#endregion
	}
}
