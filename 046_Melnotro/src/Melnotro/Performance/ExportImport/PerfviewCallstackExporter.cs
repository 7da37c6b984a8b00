/*
 * Writes callstacks as an indented XML document with a StackWindow root, holding an optional
 * Parameters section and then a StackSource section. ExportToStream flattens the list through
 * PrepareData into keyed modules and frames and ordered stacks and samples. Each private writer
 * then emits one section in the order Modules, Frames, Stacks, Samples. Frames carry a ModuleID,
 * stacks carry CallerID and FrameID, and samples carry a StackID, so each section comes after the
 * sections its IDs point to. An empty callstack list writes nothing, and text export throws
 * NotSupportedException through the stream exporter base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a Callstack collection that is exported in a format for Perfview.
    /// </summary>
    public sealed class PerfviewCallstackExporter : CallstackStreamExporter
    {
        /// <summary>
        /// Writes parameters section by using xml.
        /// </summary>
        /// <param name="writer">A xml writer to use.</param>
        /// <param name="parameters">A parameter set to use.</param>
        private static void WriteParametersXml(XmlWriter writer, IParameters parameters)
        {
            writer.WriteStartElement("Parameters");

            // Each parameter becomes an element named after its key and holding the value's string
            // form, so the keys are used directly as XML element names.
            for (int n = 0; n < parameters.Count; n++)
            {
                string key = parameters.GetKey(n);
                IParameterValue value = parameters.GetValue(n);
                writer.WriteStartElement(key);
                writer.WriteString(value.AsString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes modules section by using xml.
        /// </summary>
        /// <param name="writer">A xml writer to use.</param>
        /// <param name="modules">A module collection.</param>
        private static void WriteModulesXml(XmlWriter writer, ICollection<CallstackExporter.ModuleInfo> modules)
        {
            writer.WriteStartElement("Modules");
            writer.WriteAttributeString("Count", modules.Count.ToString());
            foreach (CallstackExporter.ModuleInfo module in modules)
            {
                writer.WriteStartElement("Module");
                writer.WriteAttributeString("ID", module.Id.ToString());
                // The base address is written as uppercase hex with no prefix, so 0x7FF6A000
                // becomes 7FF6A000.
                writer.WriteAttributeString("BaseAddr", module.ModuleBase.ToString("X"));
                writer.WriteAttributeString("Size", module.Size.ToString());
                // The PDB attributes are written only when a PDB GUID is set, and a module with an
                // empty GUID keeps just its ID, base, size and load path.
                if (module.PdbGuid != Guid.Empty)
                {
                    writer.WriteAttributeString("PDBName", module.PdbPath);
                    // Format N gives 32 hex digits with no hyphens or braces, and ToUpper makes
                    // them uppercase.
                    writer.WriteAttributeString("PDBGuid", module.PdbGuid.ToString("N").ToUpper());
                    writer.WriteAttributeString("PDBAge", module.PdbAge.ToString());
                }
                // The load path is written as the element's text content, not as an attribute.
                writer.WriteString(module.LoadPath);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes frame section by using xml.
        /// </summary>
        /// <param name="writer">A xml writer to use.</param>
        /// <param name="frames">A frame collection.</param>
        private static void WriteFramesXml(XmlWriter writer, ICollection<CallstackExporter.StackFrameInfo> frames)
        {
            writer.WriteStartElement("Frames");
            writer.WriteAttributeString("Count", frames.Count.ToString());
            foreach (CallstackExporter.StackFrameInfo frame in frames)
            {
                writer.WriteStartElement("Frame");
                writer.WriteAttributeString("ID", frame.Id.ToString());
                writer.WriteAttributeString("ModuleID", frame.ModuleId.ToString());
                // The instruction pointer uses the same uppercase hex format as the module base
                // address.
                writer.WriteAttributeString("CodeAddr", frame.InstructionPointer.ToString("X"));
                writer.WriteString(frame.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes stack section by using xml.
        /// </summary>
        /// <param name="writer">A xml writer to use.</param>
        /// <param name="stacks">A stack collection.</param>
        private static void WriteStacksXml(XmlWriter writer, ICollection<CallstackExporter.StackInfo> stacks)
        {
            writer.WriteStartElement("Stacks");
            writer.WriteAttributeString("Count", stacks.Count.ToString());
            foreach (CallstackExporter.StackInfo stack in stacks)
            {
                // A stack entry holds only IDs and no text, because the readable names are stored
                // in the Frames section.
                writer.WriteStartElement("Stack");
                writer.WriteAttributeString("ID", stack.Id.ToString());
                writer.WriteAttributeString("CallerID", stack.CallerId.ToString());
                writer.WriteAttributeString("FrameID", stack.FrameId.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes samples section by using xml.
        /// </summary>
        /// <param name="writer">A xml writer to use.</param>
        /// <param name="samples">A sample collection.</param>
        private static void WriteSamplesXml(XmlWriter writer, ICollection<CallstackExporter.SampleInfo> samples)
        {
            writer.WriteStartElement("Samples");
            writer.WriteAttributeString("Count", samples.Count.ToString());
            // Times are measured from the first sample's timestamp, and 0 marks that no base has
            // been set yet; if the first timestamp is 0, the next nonzero timestamp becomes the
            // base.
            long startTimestamp = 0;
            foreach (CallstackExporter.SampleInfo sample in samples)
            {
                if (startTimestamp == 0)
                {
                    startTimestamp = sample.Timestamp;
                }
                writer.WriteStartElement("Sample");
                writer.WriteAttributeString("ID", sample.Id.ToString());
                // The difference is treated as TimeSpan ticks of 100 ns, so 15,000 ticks become
                // 1.5 ms and are written as "1.500". The invariant culture keeps the decimal
                // separator a dot on every machine.
                writer.WriteAttributeString("Time", new TimeSpan(sample.Timestamp - startTimestamp).TotalMilliseconds.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("StackID", sample.StackId.ToString());
                writer.WriteAttributeString("SourceThreadID", sample.SourceThreadId.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters)
        {
            // An empty list returns before any XmlWriter is created, so the stream is left
            // unchanged.
            if (callstacks.Count == 0)
            {
                return;
            }

            Dictionary<long, CallstackExporter.ModuleInfo> modules;
            Dictionary<long, CallstackExporter.StackFrameInfo> frames;
            List<CallstackExporter.StackInfo> stacks;
            List<CallstackExporter.SampleInfo> samples;
            PrepareData(callstacks, out modules, out frames, out stacks, out samples);

            // Output uses a two-space indent with CRLF line ends, and NewLineHandling.Replace also
            // turns line breaks inside text content into CRLF.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace
            };

            // These settings leave CloseOutput false, so disposing the writer does not close the
            // caller's stream.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("StackWindow");
                // Parameters
                if (parameters != null)
                {
                    WriteParametersXml(writer, parameters);
                }

                // Stack data
                writer.WriteStartElement("StackSource");
                WriteModulesXml(writer, modules.Values);
                WriteFramesXml(writer, frames.Values);
                WriteStacksXml(writer, stacks);
                WriteSamplesXml(writer, samples);
                writer.WriteEndElement();

                // This closes the StackWindow root after StackSource has been closed on the line
                // above.
                writer.WriteEndElement();

                // Flush pushes any buffered XML into the stream before the writer is disposed.
                writer.Flush();
            }
        }
    }
}
