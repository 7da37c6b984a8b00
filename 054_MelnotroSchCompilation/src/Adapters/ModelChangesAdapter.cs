namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>The model changes of a compiled part that an engineering change order records; created on first request.</summary>
    public class ModelChangesAdapter
    {
    }
}
