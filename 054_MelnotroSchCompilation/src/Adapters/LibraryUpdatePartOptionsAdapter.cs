namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>The library update options of a compiled part; created on first request and shared by its copies.</summary>
    public class LibraryUpdatePartOptionsAdapter
    {
    }
}
