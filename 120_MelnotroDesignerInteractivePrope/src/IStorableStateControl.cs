/*
 * Contract for controls whose state is read and written through a settings service under a source
 * name given at initialization.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public interface IStorableStateControl
    {
        void InitializeStorageSettings(string source, ISettingsService settingsService);
        
        void RestoreState();
        void SaveState();
    }
}
