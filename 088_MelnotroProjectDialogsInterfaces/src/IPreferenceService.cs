/*
 * Loads and saves named properties of an untyped dialog object, and holds local storage, template
 * and TStorageKind settings.
 */
using Melnotro.Edp.Interfaces.WorkspaceManager;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IPreferenceService
    {
        void LoadDialogProperties(object dialog, params string[] propertyNames);

        void SaveDialogProperties(object dialog, params string[] propertyNames);

        string LocalStorage { get; set; }
        string Template { get; set; }
        TStorageKind StorageKind { get; set; }
    }
}
