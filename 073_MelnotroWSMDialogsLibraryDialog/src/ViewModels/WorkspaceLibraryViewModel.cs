/*
 * Reuses the server library entry for the workspace choice, replacing its text and reporting
 * LocationType.Workspace while keeping the base class's refresh and command wiring.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.Properties;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class WorkspaceLibraryViewModel : ServerLibraryViewModel
    {
        /// <summary>
        /// Own backing field, separate from the base class's private one, so this override stores
        /// its visibility independently.
        /// </summary>
        private bool visible;
        public override bool Visible
        {
            get => visible;
            set => Set(ref visible, value);
        }

        public override string Name => Resources.WorkspaceLibrary_Header;

        public override string Description => Resources.WorkspaceLibrary_Description;

        public override string ServerDescription => Resources.WorkspaceConnected_Description;

        public override string Title => Resources.WorkspaceLibrary_Title;

        public override LocationType LocationType => LocationType.Workspace;

        protected override void CreateLibraryFeatureList()
        {
            // The base nine features plus the dashboard entry give ten.
            base.CreateLibraryFeatureList();
            LibraryFeatureList.Add(new LibraryFeature(Resources.ServerFeatureText_A365_LibraryHealthDashboard));
        }
        
        public WorkspaceLibraryViewModel(ServerLoginViewModel serverLoginViewModel):base(serverLoginViewModel)
        {
        }
    }
}
