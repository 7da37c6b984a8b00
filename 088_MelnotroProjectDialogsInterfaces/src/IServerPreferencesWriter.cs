namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Writes the dialogs' settings to the host's options.
    /// </summary>
    public interface IServerPreferencesWriter
    {
        void WriteBoolean(string argSectionName, string argValueName, bool argValue);
        void WriteDouble(string argSectionName, string argValueName, double argValue);
        void WriteInteger(string argSectionName, string argValueName, int argValue);
        void WriteString(string argSectionName, string argValueName, string argValue);
    }
}
