/*
 * Supplies the values written into the report header: names and paths taken from the board file,
 * the current time and the tool version. The version is read from an extensions registry XML file
 * one folder above the running assembly, deserialized through ExtensionsRegistryDataModel. It
 * falls back to the assembly version when the assembly file or a matching entry is missing.
 * UpToTwoSlashes doubles path separators for directory strings placed in the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.IO;
using System.Xml.Serialization;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// Data model for deserialization of the extensions registry config
    /// </summary>
    public class ExtensionsRegistryDataModel
    {
        /// <summary>
        /// Default HRID searched for by FindExtensionDescription.
        /// </summary>
        public const string SelfExtensionName = "PDN Analyzer";

        /// <summary>
        /// Maps a root &lt;Extensions&gt; element holding repeated &lt;Item&gt; children, each with
        /// an HRID attribute and a Version child element.
        /// </summary>
        [XmlRoot("Extensions")]
        public class Extensions
        {
            //<Extensions
            [XmlElement("Item")]
            public List<Item> Items { get; set; }
        }

        [DataContract(Namespace = "")]
        public class Item
        {
            //<Item
            [XmlAttribute]
            public string HRID { get; set; }

            [XmlElement]
            public string Version { get; set; }
        }

        /// <summary>
        /// Extracts the Item (version etc.) of the selected extension from the file.
        /// </summary>
        /// <param name="extensionsConfigPath">extensionsConfigPath</param>
        /// <param name="extName">extName</param>
        /// <returns></returns>
        static public Item FindExtensionDescription(string extensionsConfigPath, string extName = SelfExtensionName)
        {
            Extensions extensionsData = null;

            XmlSerializer serializer = new XmlSerializer(typeof(Extensions));
            // FileMode.Open throws if the file does not exist; the stream is closed as soon as
            // deserializing ends.
            using (var sr = new FileStream(extensionsConfigPath, FileMode.Open))
            extensionsData = (Extensions)serializer.Deserialize(sr);
            if (extensionsData == null)
                return null;

            // FirstOrDefault returns null when no item has a matching HRID; Items being null still
            // throws.
            return extensionsData.Items.FirstOrDefault(el => extName.Equals(el.HRID));
        }
    }

    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportHeader
    {
        static public string GetTitle(SimulatorManager simulator)
        {
            return Path.GetFileNameWithoutExtension(simulator.Board.GetState_FileName());
        }
        static public string GetPDNAnalyzerVersion(SimulatorManager simulator)
        {
            // Each step returns "Unknown" on null; otherwise the assembly's Version is returned as
            // its dotted numeric string.
            Assembly assembly = Assembly.GetExecutingAssembly();
            if (assembly == null)
                return "Unknown";
            AssemblyName name = assembly.GetName();
            if (name == null)
                return "Unknown";
            Version version = name.Version;
            if (version == null)
                return "Unknown";

            return version.ToString();
        }
        static public string GetPDNAnalyzerVersionEx(SimulatorManager simulator)
        {
            string osFullPath = Assembly.GetExecutingAssembly().Location;
            string osFile = Path.GetFileName(osFullPath);
            string absThisDllPath = Path.GetFullPath(osFullPath);

            if (!File.Exists(absThisDllPath))
                return GetPDNAnalyzerVersion(simulator);

            // Cutting the file name off the full path leaves the assembly folder with its trailing
            // separator. The registry path therefore becomes <folder>\..\ExtensionsRegistry.xml,
            // the folder one level up.
            string absPathToConfig = absThisDllPath.Substring(0, absThisDllPath.Length - osFile.Length) + "..\\ExtensionsRegistry.xml";
            // The registry is read from a copy with a _tmpcopy suffix, which is deleted after
            // reading; a copy that already exists is reused as it is. If the registry itself is
            // missing, File.Copy throws; the fallbacks below cover only a missing assembly file or
            // entry.
            string copyRegistry = absPathToConfig + "_tmpcopy";

            if (!File.Exists(copyRegistry))
                File.Copy(absPathToConfig, copyRegistry);
            var extensionDescription = ExtensionsRegistryDataModel.FindExtensionDescription(copyRegistry);
            if (File.Exists(copyRegistry))
                File.Delete(copyRegistry);

            if (extensionDescription == null)
                return GetPDNAnalyzerVersion(simulator);

            return extensionDescription.Version;
        }
        static public string GetTimeDate(SimulatorManager simulator)
        {
            // Formatted with the current culture's default date and time pattern.
            return DateTime.Now.ToString();
        }
        static public string GetProjectName(SimulatorManager simulator)
        {
            // Same value as GetTitle.
            return Path.GetFileNameWithoutExtension(simulator.Board.GetState_FileName());
        }
        static public string GetProjectPath(SimulatorManager simulator)
        {
            return Path.GetFullPath(simulator.Board.GetState_FileName());
        }
        static public string GetProjectDirectory(SimulatorManager simulator)
        {
            return UpToTwoSlashes(Path.GetDirectoryName(simulator.Board.GetState_FileName()));
        }
        static public string GetPCBDesignName(SimulatorManager simulator)
        {
            // Unlike GetProjectName, keeps the extension.
            return Path.GetFileName(simulator.Board.GetState_FileName());
        }
        static public string UpToTwoSlashes(string originalStr)
        {
            const string replacementStr = "#tmpdoubleslashesrepl#";
            // Every "//" and every single backslash first become a temporary token, then each
            // token becomes two backslashes. C:\Proj\Board turns into C:\\Proj\\Board and a//b
            // into a\\b; single forward slashes are kept, and a null argument throws.
            string tmpSlashesRepl = originalStr.Replace("//", replacementStr).Replace("\\", replacementStr);
            const string toSlashes = "\\\\";
            const string escapedSlash = "\\";
            string fromSlashes = escapedSlash;
            string withDoubledSlashes = tmpSlashesRepl.Replace(fromSlashes, toSlashes);
            return withDoubledSlashes.Replace(replacementStr, toSlashes);
        }
    }
}
