/*
 * Represents one frame of a captured stack: an instruction pointer fixed at construction, plus
 * module, name and managed-code data filled in later. Its text form keeps columns aligned by
 * padding when the module offset is absent.
 */
using System.Text;

namespace Melnotro.Performance.StackWalk
{
    public sealed class CallstackFrame : ICallstackFrame
    {
        public CallstackFrame(long instructionPointer, bool isManaged)
        {
            InstructionPointer = instructionPointer;
            IsManaged = isManaged;
        }

        public long InstructionPointer { get; }

        public IModuleInfo ModuleInfo { get; set; }

        public string Name { get; set; }

        public bool IsManaged { get; set; }

        public uint MethodToken { get; set; }

        public uint ILOffset { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Writes the pointer as 16 hex digits, then " +" and the offset from the module base, or
        /// 18 spaces instead. E.g. pointer 0x7FF600001234 in a module at 0x7FF600000000 named
        /// "app.exe!Main" gives "00007FF600001234 +0000000000001234 app.exe!Main"; without
        /// includeMethodName the name is cut at the first '!', leaving "app.exe".
        /// </summary>
        string ICallstackFrame.ToString(bool includeMethodName)
        {
            var mystr = new StringBuilder();
            mystr.Append(InstructionPointer.ToString("X16"));
            var posStr = ModuleInfo != null
                    ? " +" + (InstructionPointer - ModuleInfo.ModuleBase).ToString("X16")
                    : new string(' ', 18);
            mystr.Append(posStr);
            if (!string.IsNullOrEmpty(Name))
            {
                var name = Name;
                if (!includeMethodName)
                {
                    var pos = name.IndexOf('!');
                    if (pos >= 0)
                    {
                        name = name.Remove(pos);
                    }
                }
                mystr.Append(" " + name);
            }
            return mystr.ToString();
        }

        /// <summary>
        /// MethodToken and ILOffset take no part; module info must be absent on both sides or
        /// equal.
        /// </summary>
        public bool IsEqualTo(ICallstackFrame argOther)
        {
            return argOther != null
                && InstructionPointer == argOther.InstructionPointer
                && Name == argOther.Name
                && IsManaged == argOther.IsManaged
                && ((ModuleInfo == null && argOther.ModuleInfo == null) ||
                    (ModuleInfo != null && ModuleInfo.IsEqualTo(argOther.ModuleInfo)));
        }
    }
}
