/*
 * Declares a single query returning an object's harness type as text.
 */
namespace Melnotro.Sch.Core.Design
{
    public interface IHasHarnessType
    {
        string GetHarnessType();
    }
}
