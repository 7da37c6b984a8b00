/*
 * Imports a PerfView XML stream: after moving to the root element, parameters are read from the
 * first Parameters element found, and the callstack list is then produced from the same reader
 * position.
 */
using System;
using System.IO;
using System.Xml;
using Melnotro.Performance.StackWalk;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// The class for import callstacks from PerfView.XML internal format
    /// </summary>
    public sealed class PerfviewCallstackImporter : CallstackStreamImporter
    {
        private const string ParametersNodeName = "Parameters";

        public override void ImportFromStream(Stream stream, out ICallstackList callstacks, out IParameters parameters)
        {
            var settings = new XmlReaderSettings();
            using (var reader = XmlReader.Create(stream, settings))
            {
                reader.MoveToContent();

                parameters = ReadParameters(reader);
                callstacks = ReadCallstacks(reader);
            }
        }

        /// <summary>
        /// Reads forward to an element named exactly Parameters (case-sensitive); if the document
        /// ends first, an empty Parameters object is returned. ReadInnerXml returns only the
        /// content and moves past the element, so the content is rewrapped in a Parameters element
        /// before parsing.
        /// </summary>
        private IParameters ReadParameters(XmlReader reader)
        {
            var res = new Parameters();
            while ( reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, ParametersNodeName) )
            {
                if (!reader.Read())
                    return res;
            }

            var xml = "<" + ParametersNodeName + ">" + reader.ReadInnerXml() + "</" + ParametersNodeName + ">";
            res.SetFromXml(xml);

            return res;
        }

        private ICallstackList ReadCallstacks(XmlReader reader)
        {
            return new CallstackList();
        }
    }
}
