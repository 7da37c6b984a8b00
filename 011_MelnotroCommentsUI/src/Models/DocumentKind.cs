namespace Melnotro.Comments.UI.Models
{
    /// <summary>
    /// Document kinds a thread can point at, parsed from the host's kind text.
    /// </summary>
    public enum DocumentKind
    {
        Unknown,
        Sch,
        Pcb,
        Bom
    }
}
