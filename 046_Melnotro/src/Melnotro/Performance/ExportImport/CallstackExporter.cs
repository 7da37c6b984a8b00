/*
 * Base class for callstack exporters: subclasses supply stream and text output, and this class
 * adds file and byte-array output on top of the stream writer. PrepareData flattens a callstack
 * list into four linked tables: modules keyed by base address, frames keyed by instruction
 * pointer, stack nodes chaining each frame to its caller, and one sample per callstack. The tables
 * refer to each other by sequential integer Ids, with -1 meaning no module or no caller.
 * Callstacks are first copied and sorted by timestamp, so frame, stack and sample Ids follow time
 * order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// The top class (API) for callstack exporters.
    /// </summary>
    public abstract class CallstackExporter : ICallstackExporter
    {
        /// <summary>
        /// The method export data to the stream.
        /// </summary>
        /// <param name="stream">A stream</param>
        /// <param name="callstacks">The callstacks list.</param>
        /// <param name="parameters">The parameters dictionary.</param>
        public abstract void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters);

        /// <summary>
        /// The method export data to the string (text exporters only).
        /// </summary>
        /// <param name="callstacks">The callstacks list.</param>
        /// <param name="parameters">The parameters dictionary.</param>
        /// <returns>A textual representation</returns>
        public abstract string ExportToText(ICallstackList callstacks, IParameters parameters);

        /// <summary>
        /// Copies the list before sorting so the source keeps its order, then sorts by TimeStamp
        /// ascending. List.Sort is not stable, so callstacks with equal timestamps may come out in
        /// any relative order.
        /// </summary>
        protected static List<ICallstack> GetSortedCallstacks(ICallstackList callstacks)
        {
            var copyList = new List<ICallstack>();
            for ( var i=0; i<callstacks.Count; i++ )
                copyList.Add(callstacks[i]);

            copyList.Sort( delegate(ICallstack s1, ICallstack s2) { return s1.TimeStamp.CompareTo(s2.TimeStamp); } );

            return copyList;
        }

        /// <summary>
        /// Flattened module row; Id is its insertion position and is the value frames store in
        /// ModuleId.
        /// </summary>
        protected struct ModuleInfo
        {
            public int Id;
            public long ModuleBase;
            public long Size;
            public string LoadPath;
            public Guid PdbGuid;
            public int PdbAge;
            public string PdbPath;
        }

        /// <summary>
        /// Flattened frame row, one per distinct instruction pointer; ModuleId is -1 when the frame
        /// had no module.
        /// </summary>
        protected struct StackFrameInfo
        {
            public int Id;
            public int ModuleId;
            public long InstructionPointer;
            public bool IsManaged;
            public string Name;
            public uint MethodToken;
            public uint ILOffset;
        }

        /// <summary>
        /// Caller-tree node: FrameId points into the frame table, and CallerId points to the node
        /// of the next outer frame, or is -1 at the outermost frame.
        /// </summary>
        protected struct StackInfo
        {
            public int Id;
            public int CallerId;
            public int FrameId;
        }

        /// <summary>
        /// One per callstack; StackId is the node of its innermost frame, and the full stack is
        /// rebuilt by following CallerId from there.
        /// </summary>
        protected struct SampleInfo
        {
            public int Id;
            public int StackId;
            public int SourceThreadId;
            public long Timestamp;
            public IParameters Parameters;
        }

        /// <summary>
        /// Keeps the first module seen for each base address, walking frames in the source's own
        /// order; later modules with the same base are ignored even if other fields differ. Id is
        /// the count at insertion, so Ids run 0, 1, 2 and so on. Missing PDB info becomes
        /// Guid.Empty, age 0 and a null path.
        /// </summary>
        protected static Dictionary<long, ModuleInfo> GetCallstackModules(ICallstackList callstacks)
        {
            var modules = new Dictionary<long, ModuleInfo>();

            for (int k=0; k<callstacks.Count; k++)
            {
                var callstack = callstacks[k];
                for (int i = 0; i < callstack.Frames.Count; i++)
                {
                    var module = callstack.Frames[i].ModuleInfo;
                    if (module != null && !modules.ContainsKey(module.ModuleBase))
                    {
                        var pdb = module.PdbInfo;
                        modules.Add(module.ModuleBase,
                            new ModuleInfo()
                        {
                            Id = modules.Count,
                            ModuleBase = module.ModuleBase,
                            Size = module.Size,
                            LoadPath = module.LoadPath,
                            PdbGuid = pdb != null ? pdb.PdbGuid : Guid.Empty,
                            PdbAge = pdb != null ? pdb.PdbAge : 0,
                            PdbPath = pdb != null ? pdb.PdbName : null,
                        });
                    }
                }
            }

            return modules;
        }

        /// <summary>
        /// Deduplicates by instruction pointer, so the first frame seen at an address fixes its
        /// name, module and token for all later callstacks. Ids follow first appearance in the
        /// time-sorted list. A module base absent from modules throws; PrepareData builds modules
        /// from the same callstacks, so the lookup is expected to succeed. Blank names become
        /// "empty".
        /// </summary>
        private static Dictionary<long, StackFrameInfo> GetCallstackFrames(List<ICallstack> callstacks, Dictionary<long, ModuleInfo> modules)
        {
            var frames = new Dictionary<long, StackFrameInfo>();
            foreach (var callstack in callstacks)
            {
                for (int i = 0; i < callstack.Frames.Count; i++)
                {
                    var frame = callstack.Frames[i];
                    if (frames.ContainsKey(frame.InstructionPointer))
                        continue;

                    var moduleId = -1;
                    if (frame.ModuleInfo != null)
                    {
                        ModuleInfo mifo;
                        if (!modules.TryGetValue(frame.ModuleInfo.ModuleBase, out mifo))
                            throw new Exception("Frame " + frame.Name + " references module which does not exist in module list"); 
                        moduleId = mifo.Id;
                    }

                    frames.Add(frame.InstructionPointer, 
                        new StackFrameInfo()
                    {
                        Id = frames.Count,
                        ModuleId = moduleId,
                        InstructionPointer = frame.InstructionPointer,
                        IsManaged = frame.IsManaged,
                        Name = string.IsNullOrWhiteSpace(frame.Name) ? "empty" : frame.Name,
                        MethodToken = frame.MethodToken,
                        ILOffset = frame.ILOffset,
                    });
                }
            }

            return frames;
        }

        /// <summary>
        /// Builds a separate node chain per callstack, with no shared prefixes. Frames[0] is the
        /// innermost frame, and the loop starts from the outermost so each node's caller is the
        /// node added just before it. Example: with 5 nodes already present, a 3-frame callstack
        /// adds node 5 (caller -1), node 6 (caller 5) and node 7 (caller 6), and its sample gets
        /// StackId 7. A callstack with no frames adds no nodes and no sample.
        /// </summary>
        private static void GetCallstackSamples(List<ICallstack> callstacks, Dictionary<long, StackFrameInfo> frames, out List<StackInfo> stacks, out List<SampleInfo> samples)
        {
            stacks = new List<StackInfo>();
            samples = new List<SampleInfo>();

            foreach (var callstack in callstacks)
            {
                // we need to create a reverse order based tree.
                for ( var i=callstack.Frames.Count-1; i>=0; i-- )
                {
                    var curFrame = callstack.Frames[i];
                    var callerFrame = i < callstack.Frames.Count-1 ? callstack.Frames[i+1] : null;
                    var frameId = frames[curFrame.InstructionPointer].Id;
                    var stackId = stacks.Count;
                    var callerId = callerFrame != null ? stackId-1 : -1;

                    stacks.Add(new StackInfo()
                    {
                        Id = stackId,
                        CallerId = callerId,
                        FrameId = frameId,
                    });

                    if (i == 0)
                    { 
                        samples.Add(new SampleInfo()
                        {
                            Id = samples.Count, 
                            StackId = stackId,
                            SourceThreadId = callstack.SourceThreadId,
                            Timestamp = callstack.TimeStamp,
                            Parameters = callstack.Parameters,
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Modules come from the unsorted source and the other tables from the sorted copy, so
        /// module Ids follow source order. Frames need modules for their module Ids, and samples
        /// need frames for frame Ids, so the order of these calls matters.
        /// </summary>
        protected void PrepareData(ICallstackList source,
            out Dictionary<long, ModuleInfo> modules, out Dictionary<long, StackFrameInfo> frames,
            out List<StackInfo> stacks, out List<SampleInfo> samples)
        {
            var callstacks = GetSortedCallstacks(source);

            modules = GetCallstackModules(source);
            frames = GetCallstackFrames(callstacks, modules);
            GetCallstackSamples(callstacks, frames, out stacks, out samples);
        }

        /// <summary>
        /// The method export data to the stream.
        /// </summary>
        /// <param name="fileName">A file name</param>
        /// <param name="callstacks">The callstacks list.</param>
        /// <param name="parameters">The parameters dictionary.</param>
        public void ExportToFile(string fileName, ICallstackList callstacks, IParameters parameters)
        {
            // Creates a missing target folder; a bare file name has an empty directory part and is
            // written relative to the current directory.
            var dirName = Path.GetDirectoryName(fileName);
            if ( !String.IsNullOrEmpty(dirName) && !Directory.Exists(dirName) )
                Directory.CreateDirectory(dirName);
            
            // FileMode.Create overwrites an existing file, and FileShare.None blocks other handles
            // until the stream is disposed.
            using ( var stream = new FileStream(fileName, FileMode.Create , FileAccess.Write , FileShare.None) )
                ExportToStream(stream, callstacks, parameters);
        }

        /// <summary>
        /// The method export data to the buffer (binary exporters only).
        /// </summary>
        /// <param name="callstacks">The callstacks list.</param>
        /// <param name="parameters">The parameters dictionary.</param>
        /// <returns>A buffer</returns>
        public byte[] ExportToBytes(ICallstackList callstacks, IParameters parameters)
        {
            using (var stream = new MemoryStream())
            using (var reader = new BinaryReader(stream))
            {
                ExportToStream(stream, callstacks, parameters);

                // Rewinds so the reader copies the whole stream from the start; an exporter that
                // writes nothing yields an empty array.
                stream.Position = 0;
                return reader.ReadBytes((int)stream.Length);
            }
        }
    }
}
