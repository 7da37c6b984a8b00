/*
 * Holds the settings for an export as public read/write properties, and exposes them through
 * get/set methods for callers that use the interface. CopyFrom moves every value between
 * implementations. LoadFromXML deserializes a fresh instance and copies it into this one through
 * CopyFrom. SaveToXML serializes this instance directly. Both file methods report failure by
 * returning false instead of throwing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// XmlSerializer works only through the public read/write properties and the implicit
    /// parameterless constructor, so adding a setting means adding a property as well as its
    /// accessor pair and a line in CopyFrom.
    /// </summary>
    public class AnsysExportOptions: IAnsysExportOptions
     {
        public string OutputFileName { get; set; }
        /// <summary>
        /// Initializers set the defaults for a new instance. During LoadFromXML, an element missing
        /// from the file leaves this default in the deserialized object, and CopyFrom then carries
        /// that default over.
        /// </summary>
        public string ResistorPrefixes { get; set; } = "R, RA";
        public string CapacitorPrefixes { get; set; } = "C";
        public string InductorPrefixes { get; set; } = "L";
        public string IntegratedCircuitsPrefixes { get; set; } = "U";
        public string InputOutputPrefixes { get; set; } = "X, XS, P";
        /// <summary>
        /// Without an initializer this starts as the enum's zero value.
        /// </summary>
        public LengthUnit Units { get; set; }
        public bool MergeNetTies { get; set; } = true;
        public bool OverridePartNumber { get; set; }
        public string OverrideParameterName { get; set; }

        public string GetOutputFileName() { return this.OutputFileName; }
        public string GetResistorPrefixes() { return this.ResistorPrefixes; }
        public string GetCapacitorPrefixes() { return this.CapacitorPrefixes; }
        public string GetInductorPrefixes() { return this.InductorPrefixes; }
        public string GetInputOutputPrefixes() { return this.InputOutputPrefixes; }
        public string GetIntegratedCircuitsPrefixes() { return this.IntegratedCircuitsPrefixes; }
        public LengthUnit GetLengthUnits() { return this.Units; }
        public bool GetMergeNetTies() { return this.MergeNetTies; }
        public bool GetOverridePartNumber() { return this.OverridePartNumber; }
        public string GetOverrideParameterName() { return this.OverrideParameterName; }

        public void SetOutputFileName(string fileName) { this.OutputFileName = fileName; }
        public void SetResistorPrefixes(string commaSeparatedPrefixes) { this.ResistorPrefixes = commaSeparatedPrefixes; }
        public void SetCapacitorPrefixes(string commaSeparatedPrefixes) { this.CapacitorPrefixes = commaSeparatedPrefixes; }
        public void SetInductorPrefixes(string commaSeparatedPrefixes) { this.InductorPrefixes = commaSeparatedPrefixes; }
        public void SetInputOutputPrefixes(string commaSeparatedPrefixes) { this.InputOutputPrefixes = commaSeparatedPrefixes; }
        public void SetIntegratedCircuitsPrefixes(string commaSeparatedPrefixes) { this.IntegratedCircuitsPrefixes = commaSeparatedPrefixes; }
        public void SetLengthUnits(LengthUnit unit) { this.Units = unit;  }
        public void SetMergeNetTies(bool merge) { this.MergeNetTies = merge; }
        public void SetOverridePartNumber(bool overridePartNum) { this.OverridePartNumber = overridePartNum; }
        public void SetOverrideParameterName(string name) { this.OverrideParameterName = name; }

        /// <summary>
        /// Overwrites all ten values with the source's getter results, so no earlier value of this
        /// instance survives a copy. Strings are copied by reference.
        /// </summary>
        public void CopyFrom(IAnsysExportOptions sourceOptions)
        {
            this.OutputFileName = sourceOptions.GetOutputFileName();
            this.ResistorPrefixes = sourceOptions.GetResistorPrefixes();
            this.CapacitorPrefixes = sourceOptions.GetCapacitorPrefixes();
            this.InductorPrefixes = sourceOptions.GetInductorPrefixes();
            this.IntegratedCircuitsPrefixes = sourceOptions.GetIntegratedCircuitsPrefixes();
            this.InputOutputPrefixes = sourceOptions.GetInputOutputPrefixes();
            this.Units = sourceOptions.GetLengthUnits();
            this.MergeNetTies = sourceOptions.GetMergeNetTies();
            this.OverridePartNumber = sourceOptions.GetOverridePartNumber();
            this.OverrideParameterName = sourceOptions.GetOverrideParameterName();
        }

        /// <summary>
        /// Returns false if the file is missing or if reading or deserializing throws. CopyFrom
        /// runs only after deserialization succeeds, so on failure this instance keeps its previous
        /// values.
        /// </summary>
        public bool LoadFromXML(string fileName)
        {
            if (!File.Exists(fileName))
                return false;

            try
            {
                using (StreamReader file = new StreamReader(fileName))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // A document containing a DTD makes reading throw, which ends in the catch and
                    // a false result.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;

                    using (XmlReader reader = XmlReader.Create(file, readerSettings))
                    {
                        // Using the runtime type lets a derived class read and write its own extra
                        // properties.
                        XmlSerializer serializer = new XmlSerializer(this.GetType());
                        var options = (IAnsysExportOptions)serializer.Deserialize(reader);
                        this.CopyFrom(options);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public bool SaveToXML(string fileName)
        {
            try
            {
                // The target folder must exist before XmlWriter.Create can open the file.
                FileUtils.CreateFolderIfNotExist(Path.GetDirectoryName(fileName));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "  ";
                // Together with Replace, any line breaks inside written values are also normalized
                // to CRLF.
                settings.NewLineChars = "\r\n";
                settings.NewLineHandling = NewLineHandling.Replace;

                // XmlWriter.Create overwrites an existing file at this path.
                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                {
XmlSerializer serializer = new XmlSerializer(this.GetType());
                    serializer.Serialize(writer, this);
                    // Disposal flushes the writer after the return value is set. An exception
                    // during that flush is still caught, and the method returns false.
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
