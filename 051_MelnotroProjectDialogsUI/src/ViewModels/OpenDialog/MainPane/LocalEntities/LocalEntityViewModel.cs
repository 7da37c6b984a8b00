namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using System;
    using Melnotro.Controls.Wpf;
    using Dto = Melnotro.ProjectDialogs.Interfaces.Dto;

    // Base class for local project list view model items (folders and projects).
    // Provides common data that can be shown in the lists in the same way.
    public class LocalEntityViewModel : NotifyPropertyChangedBase {
        /// <summary>
        /// Values are copied from the DTO once, so later changes to the DTO do not show here.
        /// </summary>
        public LocalEntityViewModel(Dto.LocalEntity entity) {
            Path = entity.Path;
            Name = entity.Name;
            LastModified = entity.LastModified;
            // The text uses the current culture's default date format and is fixed when the item
            // is created.
            LastModifiedString = entity.LastModified.ToString();
        }

        public string Path {
            get;
        }

        public string Name {
            get;
        }

        public DateTime LastModified {
            get;
        }

        public string LastModifiedString {
            get;
        }
    }
}
