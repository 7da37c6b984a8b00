namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A general service for obtaining the settings from the specified section.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// Values are addressed by section and parameter name and stored as strings.
        /// </summary>
        string ReadSection(string sectionName, string parameterName);

        void WriteSection(string sectionName, string parameterName, string parameterValue);
    }
}
