// Stand-in for the host's Melnotro.Edp.Classes.Utils.ComObjectReleaser: releases a COM object when the block ends.
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Edp.Classes.Utils
{
    public sealed class ComObjectReleaser : IDisposable
    {
        private readonly object comObject;

        public ComObjectReleaser(object comObject)
        {
            this.comObject = comObject;
        }

        public void Dispose()
        {
            if (comObject != null && Marshal.IsComObject(comObject))
                Marshal.ReleaseComObject(comObject);
        }
    }
}
