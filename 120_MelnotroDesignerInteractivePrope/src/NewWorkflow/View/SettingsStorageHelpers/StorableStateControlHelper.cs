using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers
{
    /// <summary>
    /// Hands the settings named by a view's data context (an IStorageSettingsSource) to the control
    /// that stores its state, and restores that state, each time the data context changes.
    /// </summary>
    public static class StorableStateControlHelper
    {
        public static void FeedSettingsDataFromDataContext(FrameworkElement view, IStorableStateControl control)
        {
            view.DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is IStorageSettingsSource source)
                {
                    source.GetStorageSettings(out var settingsService, out var className);
                    control.InitializeStorageSettings(className, settingsService);
                    control.RestoreState();
                }
            };
        }
    }
}
