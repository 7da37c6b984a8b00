/*
 * Builds a comparison object from the current manager and writes it as one JSON document to the
 * configured output file, using the configured encoding, then returns that file's path.
 * GetBomComparison runs before the output file is opened. So a manager that is not an
 * IBomCompareManagers throws before any file or directory is created.
 */
using System.IO;
using Melnotro.BOM;
using Melnotro.BOM.Export.JsonCompare.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Melnotro.BOM.Export.JsonCompare
{
    internal class JsonExporterImpl : BomExporterImpl
    {
        private const string Version = "1.0.0.2";

        public override bool SupportsTemplate
        {
            get { return false; }
        }

        public override string[] Export()
        {
            var comparison = GetBomComparison();

            using (var stream = FileUtils.CreateWithDirectories(Configuration.OutputFile))
            using (var writer = new StreamWriter(stream, Configuration.Encoding))
            {
                var contractResolver = new CamelCasePropertyNamesContractResolver();
                // Names set explicitly through JsonProperty keep their given form instead of being
                // camel-cased, and dictionary keys are written exactly as stored.
                contractResolver.NamingStrategy.OverrideSpecifiedNames = false;
                contractResolver.NamingStrategy.ProcessDictionaryKeys = false;

                var settings = new JsonSerializerSettings
                {
                    ContractResolver = contractResolver
                };

                var json = JsonConvert.SerializeObject(comparison, settings);
                writer.Write(json);
                return new[] { Configuration.OutputFile };
            }
        }

        private BomComparison GetBomComparison()
        {
            var compareManagers = Manager as IBomCompareManagers;
            if (compareManagers == null)
            {
                throw new BomExportException("Fault to get manager as IBomCompareManagers", null);
            }

            // Left, Right and the changeset itself are all taken from this one changeset, so the
            // three parts of the output describe the same comparison.
            var changeset = new BomChangeset(compareManagers);
            return new BomComparison
            {
                Version = Version,
                Left = changeset.SourceBom,
                Right = changeset.TargetBom,
                Changeset = changeset
            };
        }
    }
}
