/*
 * Reads and writes string settings in the host options store under the "VariantManager" key,
 * opening a fresh options manager and reader or writer on each call.
 */
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.DxpIntegration;
using DXP;

namespace Melnotro.VariantManager.Services
{
    internal sealed class SettingsService : ISettingsService
    {
        public string ReadSection(string sectionName, string parameterName)
        {
            var options = GlobalVars.Client.GetOptionsManager();
            var reader = options.GetOptionsReader(@"VariantManager", null);

            // using var disposes at method end in reverse order, reader then options manager,
            // after the value has been read.
            using var r1 = new ComObjectReleaser(options);
            using var c1 = new ComObjectReleaser(reader);
            return reader.ReadString(sectionName, parameterName, null);
        }

        public void WriteSection(string sectionName, string parameterName, string parameterValue)
        {
            var options = GlobalVars.Client.GetOptionsManager();
            var writer = options.GetOptionsWriter(@"VariantManager");

            using var r1 = new ComObjectReleaser(options);
            using var c1 = new ComObjectReleaser(writer);
            writer.WriteString(sectionName, parameterName, parameterValue);
        }
    }
}
