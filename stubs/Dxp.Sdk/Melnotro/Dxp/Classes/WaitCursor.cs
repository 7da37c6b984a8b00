// Stand-in for the host's Melnotro.Dxp.Classes.WaitCursor: shows the wait cursor until disposed.
using System;
using System.Windows.Input;

namespace Melnotro.Dxp.Classes
{
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previous = Mouse.OverrideCursor;

        public WaitCursor()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose() => Mouse.OverrideCursor = previous;
    }
}
