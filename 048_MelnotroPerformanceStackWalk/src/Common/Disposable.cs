using System;

namespace Melnotro.Performance
{
    /// <summary>
    /// Base of the disposable classes: Dispose runs Dispose(true) once.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        private bool disposed;

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }
}
