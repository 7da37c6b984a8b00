/*
 * Holds one captured call stack of a thread: its frames in order, the modules they refer to, a
 * parameter set, and a thread id and timestamp fixed at construction. The frame, module and
 * parameter collections are created once and filled by callers through the getters. The text form
 * joins each frame's own text line by line, and IsEqualTo compares every part in order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Performance.StackWalk
{
    public sealed class Callstack : ICallstack
    {
        public IList<ICallstackFrame> Frames { get; } = new List<ICallstackFrame>();

        public IList<IModuleInfo> Modules { get; } = new List<IModuleInfo>();

        public IParameters Parameters { get; } = new Parameters();

        public Callstack(int sourceThreadId, long timestamp)
        {
            SourceThreadId = sourceThreadId;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// Clears the module link on every frame as well as the module list, so no frame keeps
        /// pointing at a module that is no longer listed.
        /// </summary>
        public void ClearModuleInfos()
        {
            foreach (var frame in Frames)
            {
                frame.ModuleInfo = null;
            }
            Modules.Clear();
        }

        public int SourceThreadId { get; }

        public long TimeStamp { get; }

        /// <summary>
        /// Lines are joined with line breaks but the last has none, so three frames give two
        /// breaks; with includeFrameIndex each line starts with its 1-based number, such as "1 ".
        /// </summary>
        string ICallstack.ToString(bool includeFrameIndex, bool includeMethodName)
        {
            StringBuilder str = new StringBuilder();
            for (int index = 0; index < Frames.Count; index++)
            {
                string preStr = includeFrameIndex ? $"{index + 1} " : String.Empty;
                preStr += Frames[index].ToString(includeMethodName);
                if (index == Frames.Count - 1)
                {
                    str.Append(preStr);
                }
                else
                {
                    str.AppendLine(preStr);
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// The cheap count, thread and timestamp checks run first; frames and modules are then
        /// compared pairwise by position, so the same items in another order count as unequal.
        /// </summary>
        public bool IsEqualTo(ICallstack argOther)
        {
            if (argOther == null ||
                Frames.Count != argOther.Frames.Count ||
                Modules.Count != argOther.Modules.Count ||
                SourceThreadId != argOther.SourceThreadId ||
                TimeStamp != argOther.TimeStamp)
            {
                return false;
            }
            for (int index = 0; index < Frames.Count; index++)
            {
                if (!Frames[index].IsEqualTo(argOther.Frames[index]))
                {
                    return false;
                }
            }
            for (int index = 0; index < Modules.Count; index++)
            {
                if (!Modules[index].IsEqualTo(argOther.Modules[index]))
                {
                    return false;
                }
            }
            return Parameters.IsEqualTo(argOther.Parameters);
        }
    }
}
