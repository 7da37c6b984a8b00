/*
 * The non-generic base adds Remove to INotifyObject. The covariant generic form adds a Wrappers
 * sequence of reference type T.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IWrapperGroupEdit<out T> : IWrapperGroupEdit
    where T : class
    {
        IEnumerable<T> Wrappers { get; }
    }

    public interface IWrapperGroupEdit : INotifyObject
    {
        void Remove();
    }
}
