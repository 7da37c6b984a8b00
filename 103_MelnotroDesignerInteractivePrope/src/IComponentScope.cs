/*
 * Disposable holder of a reference-type Value that debugger windows never display.
 */
using System;
using System.Diagnostics;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IComponentScope<T> : IDisposable where T : class
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        T Value { get; }
    }
}
