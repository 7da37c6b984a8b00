// Stand-in for the host's Melnotro.Infrastructure.Transactions.NestedScope: a scope that runs its exit action once when disposed.
using System;

namespace Melnotro.Infrastructure.Transactions
{
    public sealed class NestedScope : IDisposable
    {
        private Action onExit;

        public NestedScope(Action onExit)
        {
            this.onExit = onExit;
        }

        public void Dispose()
        {
            onExit?.Invoke();
            onExit = null;
        }
    }
}
