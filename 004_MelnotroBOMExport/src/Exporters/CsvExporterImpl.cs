/*
 * Comma-separated exporter in which any double quote inside a value is doubled, so a"b is written
 * as "a""b" and the field stays one quoted cell.
 */
namespace Melnotro.BOM.Export.Exporters
{
    using System;

    internal sealed class CsvExporterImpl : BaseTextExporterImpl
    {
        public CsvExporterImpl() : base(",")
        {
        }

        protected override string EscapeValue(string value)
        {
            if (value != null)
            {
                if (value.Contains("\""))
                    return value.Replace("\"", "\"\"");

                return base.EscapeValue(value);
            }

            return base.EscapeValue(value);
        }
    }
}
