/*
 * Writes an XML mapping file built from the sync configuration. Each table of each data source
 * becomes one Entity element. Every Entity has a ToPlm direction that is switched off and a
 * ToMelnotro direction that is switched on. The ToMelnotro direction carries the table's create
 * settings and one attribute for each included parameter mapping. Elements are written strictly in
 * order, so each start element must be closed by a matching end element in reverse order.
 */
using System;
using System.Linq;
using System.Xml;
using ComponentSync.Core.Configuration;

namespace ComponentSync.Core.Export
{
    public static class EisConfigurationExporter
    {
        public static void Export(ComponentSyncConfiguration componentSyncConfiguration, string eisConfigFilePath)
        {
            // UTF8Encoding(false) writes no byte order mark. The using block disposes the writer,
            // which closes the file even if an exception stops the export partway through.
            using (var xmlWrite = new XmlTextWriter(eisConfigFilePath, new System.Text.UTF8Encoding(false)))
            {

                xmlWrite.Formatting = Formatting.Indented;
                
                // Passing true adds standalone="yes" to the XML declaration.
                xmlWrite.WriteStartDocument(true);
                xmlWrite.WriteStartElement("DMConfiguration");
                xmlWrite.WriteAttributeString("xmlns", "dm-config");
                // This declares the ns2 prefix that the Attribute, Key and Value elements below
                // are written with.
                xmlWrite.WriteAttributeString("xmlns:ns2", "dm-config-common");
                xmlWrite.WriteAttributeString("id", "csv-generated");
                xmlWrite.WriteAttributeString("version", "1");

                xmlWrite.WriteStartElement("Instance");
                xmlWrite.WriteElementString("Driver", "csv");
                xmlWrite.WriteElementString("Url", string.Empty);
                xmlWrite.WriteEndElement(); // Instance

                xmlWrite.WriteStartElement("Schema");

                // Each data source is marked by an XML comment with its name, so entities stay
                // grouped by source. A source with no tables still gets its comment.
                foreach (var dataSource in componentSyncConfiguration.DataSources)
                {
                    xmlWrite.WriteComment("DataSource: " + dataSource.Name);
                    // The Cast throws InvalidCastException if any table is not a
                    // ComponentDataSourceTable.
                    foreach (var table in dataSource.Tables.Cast<ComponentDataSourceTable>())
                    {
                        xmlWrite.WriteStartElement("Entity");
                        xmlWrite.WriteAttributeString("melnotroType", table.ComponentType);
                        // plmType is the table's CSV file name without its extension, as returned
                        // by Utility.
                        xmlWrite.WriteAttributeString("plmType", Utility.ToCsvFileNameWithoutExtension(table));

                        // Export back to the PLM side is switched off for each entity. Only the
                        // ToMelnotro direction carries attribute mappings.
                        xmlWrite.WriteStartElement("ToPlm");
                        xmlWrite.WriteAttributeString("sync", "false");

                        xmlWrite.WriteElementString("Attributes", string.Empty);
                        xmlWrite.WriteElementString("Options", string.Empty);

                        xmlWrite.WriteEndElement(); // ToPlm

                        xmlWrite.WriteStartElement("ToMelnotro");
                        xmlWrite.WriteAttributeString("sync", "true");

                        xmlWrite.WriteStartElement("CreateInfo");
                        xmlWrite.WriteElementString("ComponentTemplate", table.ComponentTemplate);
                        xmlWrite.WriteElementString("RevisionNamingScheme", table.RevisionNamingScheme);
                        xmlWrite.WriteElementString("LifecycleDefinition", table.LifeCycleDefinition);
                        // Backslashes become forward slashes, so "Lib\Parts" is written as
                        // "Lib/Parts". A null FolderPath stays null because of the
                        // null-conditional operator.
                        xmlWrite.WriteElementString("Folder", table.FolderPath?.Replace('\\', '/'));
                        xmlWrite.WriteEndElement(); // CreateInfo

                        xmlWrite.WriteStartElement("Attributes");
                        // Mappings that are not included are left out entirely. If none are
                        // included, the Attributes element is written empty.
                        foreach (var parameterMapping in table.ParameterMappings.Where(c => c.IsIncluded))
                        {
                            xmlWrite.WriteStartElement("ns2:Attribute");
                            xmlWrite.WriteAttributeString("attributeType", parameterMapping.IsRevisionParameter ? "revision" : "item");

                            // The match is an exact, case-sensitive string comparison. Every
                            // mapping whose name equals KeyParameter is marked with ordinal 1. If
                            // none matches, no attribute is marked as the key.
                            if (parameterMapping.ParameterName == table.KeyParameter)
                            {
                                xmlWrite.WriteAttributeString("primaryKeyOrdinal", "1");
                            }

                            xmlWrite.WriteElementString("ns2:Key", parameterMapping.ParameterName);
                            // The value is a placeholder that names the source column, for example
                            // a column "Value" gives "${attribute.Value}".
                            xmlWrite.WriteElementString("ns2:Value", "${attribute." + parameterMapping.ColumnName + "}");

                            xmlWrite.WriteEndElement(); //ns2:Attribute
                        }

                        xmlWrite.WriteEndElement(); //Attributes

                        xmlWrite.WriteElementString("Options", string.Empty);
                        xmlWrite.WriteEndElement(); // ToMelnotro

                        xmlWrite.WriteEndElement(); // Entity
                    }
                }

                // These two calls close Schema and then the root element, in reverse order of
                // opening.
                xmlWrite.WriteEndElement(); // Schema
                xmlWrite.WriteEndElement(); // DMConfiguration
                xmlWrite.WriteEndDocument();
            }
        }
    }
}
