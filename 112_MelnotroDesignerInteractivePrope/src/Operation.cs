/*
 * Names three change kinds, insert, update and delete, with Insert as zero.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public enum Operation
{
    Insert,
    Update,
    Delete
}
