/*
 * Picks the data template for a share item from its ProjectState: Local uses the non-server
 * template and Server uses the server template. Any other state throws
 * ArgumentOutOfRangeException.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ShareDialog.Enums;
    using ShareDialog.MainPane;

    public class ShareProjectTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProjectNonServerTemplate { get; set; }
        public DataTemplate ProjectServerTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var share = item as ShareProjectViewModel;
            if (share != null)
            {
                switch (share.ProjectState)
                {
                    case ProjectState.Local:
                        return ProjectNonServerTemplate;
                    case ProjectState.Server:
                        return ProjectServerTemplate;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Items that are not a ShareProjectViewModel, including null, get the non-server
            // template.
            return ProjectNonServerTemplate;
        }
    }
}
