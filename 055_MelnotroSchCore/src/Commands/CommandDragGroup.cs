namespace Melnotro.Sch.Core.Commands;

/// <summary>
/// The drag group the command manager factory hands the host. The host only holds it: no file reads a member of it.
/// </summary>
public class CommandDragGroup
{
}
