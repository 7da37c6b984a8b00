/*
 * Holds a single export from the container as a scope. The instance is created on first access to
 * Value, and Dispose hands the export back to the container through ReleaseExport.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using System;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    sealed class ComponentScope<T> : IComponentScope<T>, IDisposable where T : class
    {
        public ComponentScope(Lazy<T> export, CompositionContainer container)
        {
            this.export = export;
            this.container = container;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public T Value => export.Value;

        public void Dispose()
        {
            container.ReleaseExport<T>(this.export);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Lazy<T> export;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly CompositionContainer container;
    }
}
