/*
 * Each read names a section and a value and carries a default of the same type for the
 * implementation to fall back on.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Reads the dialogs' settings from the host's options.
    /// </summary>
    public interface IServerPreferencesReader
    {
        bool ReadBoolean(string argSectionName, string argValueName, bool argDefaultValue);
        double ReadDouble(string argSectionName, string argValueName, double argDefaultValue);
        int ReadInteger(string argSectionName, string argValueName, int argDefaultValue);
        string ReadString(string argSectionName, string argValueName, string argDefaultValue);
    }
}
