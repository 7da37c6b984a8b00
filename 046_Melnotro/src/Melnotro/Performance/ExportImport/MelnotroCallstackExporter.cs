/*
 * Writes callstacks in the profiler's own binary format. PrepareData produces the flattened
 * module, frame, stack and sample tables, each table is copied row by row into its protobuf DTO,
 * and the assembled FileDTO, with a signature and version header, is written to the stream. Ids
 * and links are carried over unchanged, so a reader rebuilds stacks by following CallerId and
 * FrameId. Export-wide parameters and per-sample parameters share one conversion routine.
 */
using System.Collections.Generic;
using System.IO;
using Melnotro.Performance.ExportImport.Protobuf;
using Google.Protobuf;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// The class for export callstacks in Melnotro Profiler report internal format.
    /// </summary>
    public sealed class MelnotroCallstackExporter : CallstackStreamExporter
    {
        private const string MelnotroFileSignature = "Melnotro Profiler Data";
        private const int CurrentVersion = 2;

        /// <summary>
        /// Clears the target first so it holds only this source. Each value keeps its type tag;
        /// string, double and integer fill the matching field, and any other type is stored through
        /// AsString in the string field.
        /// </summary>
        private static void ToParametersDto(IParameters parametersSrc, ParametersDTO parametersDst)
        {
            parametersDst.Dictionary.Clear();
            for (var i = 0; i < parametersSrc.Count; ++i)
            {
                var key = parametersSrc.GetKey(i);
                var parameter = parametersSrc.GetValue(i);

                var valueType = parameter.ValueType;
                var value = new ParameterValueDTO();
                value.ValueType = valueType.ToParameterValueTypeDTO();
                switch (valueType)
                {
                    case ParameterValueType.String:
                        value.StringValue = parameter.AsString();
                        break;
                    case ParameterValueType.Double:
                        value.DoubleValue = parameter.AsDouble();
                        break;
                    case ParameterValueType.Integer:
                        value.IntegerValue = parameter.AsInteger();
                        break;
                    default:
                        value.StringValue = parameter.AsString();
                        break;
                }

                parametersDst.Dictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Null load and PDB paths become empty strings, because Google.Protobuf string fields
        /// reject null. The GUID is stored as text in the hyphenated "D" format.
        /// </summary>
        private static void ToModulesDto(IEnumerable<ModuleInfo> modulesSrc, ModulesDTO modulesDst)
        {
            foreach (var moduleSrc in modulesSrc)
            {
                var module = new ModuleDTO()
                {
                    Id = moduleSrc.Id,
                    BaseAddr = moduleSrc.ModuleBase,
                    Size = moduleSrc.Size,
                    LoadPath = moduleSrc.LoadPath ?? string.Empty,
                    PdbName = moduleSrc.PdbPath ?? string.Empty,
                    PdbGuid = moduleSrc.PdbGuid.ToString("D"),
                    PdbAge = moduleSrc.PdbAge,
                };

                modulesDst.Items.Add(module);
            }
        }

        private static void ToFramesDto(IEnumerable<StackFrameInfo> framesSrc, FramesDTO framesDst)
        {
            foreach (var frameSrc in framesSrc)
            {
                var frame = new FrameDTO()
                {
                    Id = frameSrc.Id,
                    ModuleId = frameSrc.ModuleId,
                    CodeAddr = frameSrc.InstructionPointer,
                    IsManaged = frameSrc.IsManaged,
                    Name = frameSrc.Name ?? string.Empty,
                    MethodToken = frameSrc.MethodToken,
                    IlOffset = frameSrc.ILOffset,
                };

                framesDst.Items.Add(frame);
            }
        }

        private static void ToStacksDto(IEnumerable<StackInfo> stacksSrc, StacksDTO stacksDst)
        {
            foreach (var stackSrc in stacksSrc)
            {
                var stack = new StackDTO()
                {
                    Id = stackSrc.Id,
                    CallerId = stackSrc.CallerId,
                    FrameId = stackSrc.FrameId,
                };

                stacksDst.Items.Add(stack);
            }
        }

        private static void ToSamplesDto(IEnumerable<SampleInfo> samplesSrc, SamplesDTO samplesDst)
        {
            foreach (var sampleSrc in samplesSrc)
            {
                var sample = new SampleDTO()
                {
                    Id = sampleSrc.Id,
                    StackId = sampleSrc.StackId,
                    SourceThreadId = sampleSrc.SourceThreadId,
                    Timestamp = sampleSrc.Timestamp,
                };

                // The null-conditional makes a null Parameters compare as false, so samples with
                // no parameters or an empty set leave the field unset.
                if (sampleSrc.Parameters?.Count > 0)
                {
                    sample.Parameters = new ParametersDTO();
                    ToParametersDto(sampleSrc.Parameters, sample.Parameters);
                }

                samplesDst.Items.Add(sample);
            }
        }

        /// <summary>
        /// The method export data to the stream.
        /// </summary>
        /// <param name="stream">A stream</param>
        /// <param name="callstacks">The callstacks list.</param>
        /// <param name="parameters">The parameters dictionary.</param>
        public override void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters)
        {
            // An empty list writes nothing, not even the header, and the stream is left unchanged.
            if (callstacks.Count == 0)
                return;

            Dictionary<long, ModuleInfo> modules;
            Dictionary<long, StackFrameInfo> frames;
            List<StackInfo> stacks;
            List<SampleInfo> samples;

            PrepareData(callstacks, out modules, out frames, out stacks, out samples);

            var protoData = new FileDTO()
            {
                Header = new FileHeaderDTO(),
                Parameters = new ParametersDTO(),
                Modules = new ModulesDTO(),
                Frames = new FramesDTO(),
                Stacks = new StacksDTO(),
                Samples = new SamplesDTO(),
            };

            protoData.Header.Signature = MelnotroFileSignature;
            protoData.Header.Version = CurrentVersion;

            // Without export parameters, the Parameters message is still present but empty.
            if (parameters != null)
            {
                ToParametersDto(parameters, protoData.Parameters);
            }

            ToModulesDto(modules.Values, protoData.Modules);
            ToFramesDto(frames.Values, protoData.Frames);
            ToStacksDto(stacks, protoData.Stacks);
            ToSamplesDto(samples, protoData.Samples);

            // WriteDelimitedTo prefixes the message with its length as a varint, so the file has
            // to be read back with the matching delimited parse.
            protoData.WriteDelimitedTo(stream);
        }
    }
}
