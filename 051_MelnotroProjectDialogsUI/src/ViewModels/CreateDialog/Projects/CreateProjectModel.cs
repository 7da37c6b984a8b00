using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects
{
    /// <summary>
    /// The project being created: its name, description, folder and template, as the details view
    /// models edit them.
    /// </summary>
    public class CreateProjectModel
    {
        public string Name { get; private set; }

        public string Description { get; set; }

        public string LocalStorage { get; private set; }

        public ProjectTemplateViewModel Template { get; set; }

        /// <summary>
        /// Takes a name typed by the user (manual) or generated from the template.
        /// </summary>
        public void UpdateName(string name, bool manual)
        {
            Name = name;
        }

        /// <summary>
        /// Takes a folder chosen by the user (manual) or the default one.
        /// </summary>
        public void UpdateLocalStorage(string localStorage, bool manual)
        {
            LocalStorage = localStorage;
        }
    }
}
