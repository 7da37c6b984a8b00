/*
 * Attached to a GroupPanel, it waits for the panel's Initialized event. When the library migrator
 * runs in models-only mode, it clears the tab name of every group definition.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using System.Windows;
using System.Windows.Interactivity;

namespace InteractiveProperties.LibraryMigrator.View.Behaviors
{
    public class LibraryConfigurationViewBehavior : Behavior<GroupPanel>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Initialized += GroupPanelInitializedHandler;
        }

        protected override void OnDetaching()
        {
            // Removes the same handler that was subscribed in OnAttached.
            AssociatedObject.Initialized -= GroupPanelInitializedHandler;
        }

        private void GroupPanelInitializedHandler(object sender, System.EventArgs e)
        {
            if (EDP.GlobalVars.ProductFeatures.GetLibraryMigratorFeatures().ModelsOnlyMode())
            {
                AssociatedObject.GroupDefinitions.ForEach(i => i.TabName = string.Empty);
            }
        }
    }
}
