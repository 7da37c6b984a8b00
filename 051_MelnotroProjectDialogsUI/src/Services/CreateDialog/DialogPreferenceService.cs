/*
 * Stores New Project dialog settings through IUISettingsManager in two places. Layout properties
 * of a dialog object are saved under the form name "NewProjectDialog", and single values go into
 * the "New Project Dialog" section of the server preferences. Every property reads or writes the
 * manager on each access, so this class caches nothing, and a value written by a setter is what
 * the next get asks the manager for. The nested classes hold the key names and the default layout
 * sizes.
 */
using System;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.UI.Services.CreateDialog
{
    public class DialogPreferenceService : IPreferenceService
    {
        private readonly IUISettingsManager uiSettingsManager;

        public DialogPreferenceService(IUISettingsManager uiSettingsManager)
        {
            this.uiSettingsManager = uiSettingsManager;
        }

        /// <summary>
        /// Passes the requested property names to the manager along with the shared dialog form
        /// name; SaveDialogProperties below pairs with this for the same names.
        /// </summary>
        public void LoadDialogProperties(object dialog, params string[] propertyNames)
        {
            uiSettingsManager.LoadDialogProperties(dialog, FormPreferences.Names.Dialog, propertyNames);
        }

        public void SaveDialogProperties(object dialog, params string[] propertyNames)
        {
            uiSettingsManager.SaveDialogProperties(dialog, FormPreferences.Names.Dialog, propertyNames);
        }

        public string Kind
        {
            // Reads a missing value as an empty string; Repository, LocalStorage and Template
            // below do the same.
            get { return uiSettingsManager.LoadStringFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Kind, string.Empty); }
            set { uiSettingsManager.SaveStringToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Kind, value); }
        }

        public bool MakeSeparatedFolder
        {
            // Defaults to true when nothing is stored, so the separate-folder option starts
            // switched on.
            get { return uiSettingsManager.LoadBooleanFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.MakeSeparatedFolder, true); }
            set { uiSettingsManager.SaveBooleanToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.MakeSeparatedFolder, value); }
        }

        public string Repository
        {
            get { return uiSettingsManager.LoadStringFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Repository, string.Empty); }
            set { uiSettingsManager.SaveStringToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Repository, value); }
        }

        public TStorageKind StorageKind
        {
            get
            {
                TStorageKind storageKind;
                // Stores the enum as its name through ToString and parses it back. An empty,
                // missing or unrecognised value yields TFolder, while Enum.TryParse also accepts a
                // numeric string such as "1".
                return Enum.TryParse(uiSettingsManager.LoadStringFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.StorageKind, string.Empty), out storageKind)
                           ? storageKind
                           : TStorageKind.TFolder;
            }
            set { uiSettingsManager.SaveStringToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.StorageKind, value.ToString()); }
        }

        public string LocalStorage
        {
            // Stores the value under the key "TargetFolder", not under a key named after the
            // property.
            get { return uiSettingsManager.LoadStringFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.TargetFolder, string.Empty); }
            set { uiSettingsManager.SaveStringToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.TargetFolder, value); }
        }

        public string Template
        {
            get { return uiSettingsManager.LoadStringFromServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Template, string.Empty); }
            set { uiSettingsManager.SaveStringToServerPreferences(ServerPreferences.Names.Section, ServerPreferences.Names.Template, value); }
        }
        
        /// <summary>
        /// The New Project dialog's default size and template pane width, and its settings name.
        /// </summary>
        internal static class FormPreferences
        {
            public static class Defaults
            {
                public const int DialogWidth = 990;
                public const int DialogHeight = 590;
                public const int TemplatePaneWidth = 287;
            }
            public static class Names
            {
                public const string Dialog = "NewProjectDialog";
            }
        }

        /// <summary>
        /// Holds key names inside the server preference section. Renaming any of them means values
        /// saved under the old name are no longer read, and the getters then return their defaults.
        /// </summary>
        internal static class ServerPreferences
        {
            public static class Names
            {
                public const string Section = "New Project Dialog";
                public const string Kind = "Kind";
                public const string MakeSeparatedFolder = "MakeSeparatedFolder";
                public const string Repository = "Repository";
                public const string StorageKind = "StorageKind";
                public const string TargetFolder = "TargetFolder";
                public const string Template = "Template";
            }
        }
    }
}
