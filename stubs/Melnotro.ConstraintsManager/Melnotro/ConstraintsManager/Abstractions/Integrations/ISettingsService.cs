// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.ISettingsService: the constraints manager's stored settings.
namespace Melnotro.ConstraintsManager.Abstractions.Integrations
{
    public interface ISettingsService
    {
        string ReadSection(string sectionName, string parameterName);

        void WriteSection(string sectionName, string parameterName, string parameterValue);
    }
}
