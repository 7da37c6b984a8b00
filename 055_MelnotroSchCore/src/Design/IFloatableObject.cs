/*
 * Declares a single yes-or-no query on whether an object is floating.
 */
namespace Melnotro.Sch.Core.Design
{
    public interface IFloatableObject
    {
        bool IsFloating();
    }
}
