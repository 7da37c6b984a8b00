/*
 * Mutable settings read on every capture: symbol collection and managed frames are on by default,
 * internal timing is off, and DebugSymbolsPath stays null until set. ToString gives one line per
 * setting.
 */
namespace Melnotro.Performance.StackWalk
{
    internal sealed class StackWalkerOptions : IStackWalkerOptions
    {
        public string DebugSymbolsPath { get; set; }

        public bool CollectDebugSymbols { get; set; } = true;

        public bool CollectManagedFrames { get; set; } = true;

        public bool CollectInternalDebugInfo { get; set; } = false;

        string IStackWalkerOptions.ToString()
        {
            return
                $"{nameof(CollectDebugSymbols)}: {CollectDebugSymbols.ToStringYesNo()}\n" +
                $"{nameof(DebugSymbolsPath)}: {DebugSymbolsPath}\n" +
                $"{nameof(CollectManagedFrames)}: {CollectManagedFrames.ToStringYesNo()}\n" +
                $"{nameof(CollectInternalDebugInfo)}: {CollectInternalDebugInfo.ToStringYesNo()}";
        }
    }
}
