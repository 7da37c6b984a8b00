/*
 * Loads a callstack capture from a single length-delimited protobuf FileDTO message and turns it
 * into a callstack list and a parameter set. The import runs in dependency order: modules, then
 * frames that refer to modules by id, then stack entries, then samples that resolve both stack and
 * frame ids. Each stack entry links to a frame and to its caller's entry, so a sample's full stack
 * is rebuilt by following caller ids. Wherever the file repeats an id, the first item read keeps
 * it and later ones are ignored.
 */
using Melnotro.Performance.Common;
using Melnotro.Performance.ExportImport.Protobuf;
using Melnotro.Performance.StackWalk;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModuleInfo = Melnotro.Performance.StackWalk.ModuleInfo;

namespace Melnotro.Performance.ExportImport
{
    public sealed class MelnotroCallstackImporter : CallstackStreamImporter
    {
        /// <summary>
        /// One link in the shared stack chain: the frame for this level and the id of the caller's
        /// entry, where a negative CallerId ends the chain.
        /// </summary>
        private struct StackInfo
        {
            public int CallerId;
            public int FrameId;
        }

        /// <summary>
        /// Replaces rather than merges, since the destination is cleared first; entries whose value
        /// type is not string, double or integer are skipped without error.
        /// </summary>
        private static void FromParametersDTO(ParametersDTO parametersSrc, IParameters parametersDst)
        {
            parametersDst.Clear();

            foreach (var pair in parametersSrc.Dictionary)
            {
                switch (pair.Value.ValueType)
                {
                    case ParameterValueDTO.Types.ParameterValueType.TypeString:
                        parametersDst.SetStringValue(pair.Key, pair.Value.StringValue);
                        break;
                    case ParameterValueDTO.Types.ParameterValueType.TypeDouble:
                        parametersDst.SetDoubleValue(pair.Key, pair.Value.DoubleValue);
                        break;
                    case ParameterValueDTO.Types.ParameterValueType.TypeInteger:
                        parametersDst.SetIntegerValue(pair.Key, pair.Value.IntegerValue);
                        break;
                }
            }
        }

        public override void ImportFromStream(System.IO.Stream stream, out ICallstackList callstacks, out IParameters parameters)
        {
            // 1. Load all data from the stream.
            var fileDTO = FileDTO.Parser.ParseDelimitedFrom(stream);

            // 2. Import the data from the intermediate protocol dto types to the actual callstack types.
            parameters = ImportFromParameters(fileDTO);
            // Modules are needed before frames and both frames and stacks before samples, because
            // each later step only looks up ids in the dictionaries returned by earlier ones.
            var modules = ImportFromModules(fileDTO);
            var frames = ImportFromFrames(fileDTO, modules);
            var stacks = ImportFromStacks(fileDTO);
            callstacks = ImportFromSamples(fileDTO, stacks, frames);
        }

        private IParameters ImportFromParameters(FileDTO fileDTO)
        {
            var parameters = new Parameters();
            // A file without a parameters message still yields an empty Parameters object, never
            // null.
            if (fileDTO.Parameters != null)
            {
                FromParametersDTO(fileDTO.Parameters, parameters);
            }
            return parameters;
        }

        private Dictionary<int, IModuleInfo> ImportFromModules(FileDTO fileDTO)
        {
            // Create the module info instances.
            var modules = new Dictionary<int, IModuleInfo>();
            foreach (var moduleDTO in fileDTO.Modules.Items)
            {
                var module = new ModuleInfo(moduleDTO.BaseAddr, moduleDTO.Size, moduleDTO.LoadPath);
                Guid uid;

                // PdbInfo is attached only when PdbGuid parses to a non-empty Guid; otherwise the
                // module is kept without symbol information.
                if (Guid.TryParse(moduleDTO.PdbGuid, out uid) && uid != Guid.Empty)
                {
                    module.PdbInfo = new PdbInfo(uid, moduleDTO.PdbAge, moduleDTO.PdbName);
                }

                // A repeated module id keeps the first module read.
                if (!modules.ContainsKey(moduleDTO.Id))
                {
                    modules.Add(moduleDTO.Id, module);
                }
            }
            return modules;
        }

        private Dictionary<int, ICallstackFrame> ImportFromFrames(FileDTO fileDTO, Dictionary<int, IModuleInfo> modules)
        {
            // Create the frames referencing the module instances.
            var frames = new Dictionary<int, ICallstackFrame>();
            foreach (var frameDTO in fileDTO.Frames.Items)
            {
                var frame = new CallstackFrame(frameDTO.CodeAddr, frameDTO.IsManaged)
                {
                    Name = frameDTO.Name,
                    MethodToken = frameDTO.MethodToken,
                    ILOffset = frameDTO.IlOffset
                };

                // A negative ModuleId means the frame has no module; a non-negative id that
                // matches no imported module drops the whole frame, so stacks that reach it stop
                // at that point.
                if(frameDTO.ModuleId >= 0)
                {
                    IModuleInfo module;
                    if (!modules.TryGetValue(frameDTO.ModuleId, out module)) continue;
                    frame.ModuleInfo = module;
                }

                // A repeated frame id keeps the first frame read.
                if (!frames.ContainsKey(frameDTO.Id))
                {
                    frames.Add(frameDTO.Id, frame);
                }
            }
            return frames;
        }

        private Dictionary<int, StackInfo> ImportFromStacks(FileDTO fileDTO)
        {
            var stacks = new Dictionary<int, StackInfo>();
            foreach (var stackDTO in fileDTO.Stacks.Items)
            {
                var stackInfo = new StackInfo
                {
                    CallerId = stackDTO.CallerId,
                    FrameId = stackDTO.FrameId
                };

                // A repeated stack id keeps the first entry read.
                if (!stacks.ContainsKey(stackDTO.Id))
                {
                    stacks.Add(stackDTO.Id, stackInfo);
                }
            }
            return stacks;
        }

        private ICallstackList ImportFromSamples(FileDTO fileDTO, Dictionary<int, StackInfo> stacks, Dictionary<int, ICallstackFrame> frames)
        {
            // Store the samples as separate stack entries.
            var callstacks = new CallstackList();
            // Each sample becomes its own Callstack, added to the list before its frames are
            // filled in.
            foreach (var sampleDTO in fileDTO.Samples.Items)
            {
                var callstack = new Callstack(sampleDTO.SourceThreadId, sampleDTO.Timestamp);
                callstacks.AddCallstack(callstack);

                // Walk the stack entries from the sample's entry through its callers.
                var uniqueModules = new HashSet<IModuleInfo>();
                var stackId = sampleDTO.StackId;
                // Frames go in order from the sample's own entry out through its callers: StackId
                // 5 → entry {FrameId 10, CallerId 3} → entry 3 {FrameId 11, CallerId -1} gives
                // frames [10, 11].
                while (stackId >= 0)
                {
                    StackInfo stackInfo;
                    ICallstackFrame frame;

                    // An unknown stack or frame id ends the walk, keeping whatever frames were
                    // collected so far.
                    if (!stacks.TryGetValue(stackId, out stackInfo) || !frames.TryGetValue(stackInfo.FrameId, out frame)) break;

                    callstack.Frames.Add(frame);
                    if (frame.ModuleInfo != null)
                    {
                        uniqueModules.Add(frame.ModuleInfo);
                    }

                    stackId = stackInfo.CallerId;
                }

                // Add the list of modules.
                foreach (var module in uniqueModules)
                {
                    callstack.Modules.Add(module);
                }

                // Add the parameters.
                if (sampleDTO.Parameters?.Dictionary.Count > 0)
                {
                    FromParametersDTO(sampleDTO.Parameters, callstack.Parameters);
                }
            }
            return callstacks;
        }
    }
}
