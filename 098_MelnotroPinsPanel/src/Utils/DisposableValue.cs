/*
 * Pairs a value with a cleanup action that Dispose runs, so a using block releases the value's
 * source. A null action does nothing.
 */
using System;

namespace Melnotro.PinsPanel.Utils
{
    public class DisposableValue<T> : IDisposable
    {
        private readonly Action onDispose;

        public DisposableValue(T value, Action onDispose)
        {
            this.onDispose = onDispose;
            Value = value;
        }

        public T Value { get; }

        public void Dispose()
        {
            onDispose?.Invoke();
        }
    }
}
