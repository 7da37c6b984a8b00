using System;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Base of the wrappers of a host object (a net, a footprint, a sheet entry...) that an editor
    /// lists or picks; an empty choice holds no object and shows its text. A wrapper that holds
    /// views or lists of its own lets them go when it is disposed.
    /// </summary>
    public abstract class BaseExtrernalInterfaceWrapper : BaseWrapper, IDisposable
    {
        protected BaseExtrernalInterfaceWrapper(object wrappedObject)
            : base(wrappedObject)
        {
        }

        protected BaseExtrernalInterfaceWrapper(string emptyValue)
            : base(emptyValue)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>The name of the kind of object edited, for a wrapper that has no title of its own.</summary>
        protected virtual string EditTypeName => null;
    }
}
