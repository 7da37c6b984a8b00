/*
 * Each save is paired with a load under the same key: the dialog name, plus the grid name for
 * column state. A state therefore comes back only under the key it was saved with. Dialog
 * properties are given by name, read from the source object on save and written to the target
 * object on load.
 */
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Saves and restores the dialogs' grid columns and properties, and reads and writes server preferences.
    /// </summary>
    public interface IUISettingsManager
    {
        void SaveColumnsState(IEnumerable<IColumnViewModel> columns, string dialogName, string gridName);
        void LoadColumnsState(IEnumerable<IColumnViewModel> columns, string dialogName, string gridName);
        void SaveDialogProperties(object source, string dialogName, params string[] propertyNames);
        void LoadDialogProperties(object target, string dialogName, params string[] propertyNames);
        void SaveProperty(string dialogName, string propertyName, string propertyValue);
        string LoadProperty(string dialogName, string propertyName, string defaultValue);
        /// <summary>
        /// Only string and boolean server preferences can be written through this interface; loads
        /// take a default.
        /// </summary>
        string LoadStringFromServerPreferences(string sectionName, string valueName, string defaultValue);
        void SaveStringToServerPreferences(string sectionName, string valueName, string value);
        bool LoadBooleanFromServerPreferences(string sectionName, string valueName, bool defaultValue);
        void SaveBooleanToServerPreferences(string sectionName, string valueName, bool value);
    }
}
