/*
 * Describes a loaded module by base address, size, load path and PDB info; the parameterless
 * constructor makes the empty value returned when a module lookup finds nothing.
 */
using System.IO;

namespace Melnotro.Performance.StackWalk
{
    public sealed class ModuleInfo : IModuleInfo
    {
        public ModuleInfo()
        {
        }

        public ModuleInfo(long moduleBase, long size, string modulePath)
        {
            ModuleBase = moduleBase;
            LoadPath = modulePath;
            Size = size;
        }

        public long ModuleBase { get; set; }

        public string LoadPath { get; set; }

        public long Size { get; set; }

        public IPdbInfo PdbInfo { get; set; }

        /// <summary>
        /// Gives only the file name of the load path, or null when there is no path.
        /// </summary>
        public override string ToString()
        {
            return Path.GetFileName(LoadPath);
        }

        /// <summary>
        /// Compares base, size and path, plus PDB info that must be absent on both sides or equal.
        /// </summary>
        public bool IsEqualTo(IModuleInfo argOther)
        {
            return argOther != null
                && ModuleBase == argOther.ModuleBase
                && Size == argOther.Size
                && LoadPath == argOther.LoadPath
                && ((PdbInfo == null && argOther.PdbInfo == null) ||
                    (PdbInfo != null && PdbInfo.IsEqualTo(argOther.PdbInfo)));
        }
    }
}
