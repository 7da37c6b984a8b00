namespace Melnotro.Sch.Core.Commands.Layer1Related;

/// <summary>
/// Marks commands that change only the geometry of a canvas object.
/// </summary>
public interface ILayer1Command
{
}
