// Stand-in for the host's Melnotro.Edp.Classes.Utils.ComObjectReleaser: releases a COM object when the block ends.
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Edp.Classes.Utils
{
    public sealed class ComObjectReleaser : IDisposable
    {
        private readonly object[] comObjects;

        public ComObjectReleaser(params object[] comObjects)
        {
            this.comObjects = comObjects;
        }

        /// <summary>The (first) object this releaser holds.</summary>
        public object Object => comObjects != null && comObjects.Length > 0 ? comObjects[0] : null;

        public static int ReleaseComObject(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
                return Marshal.ReleaseComObject(comObject);
            return 0;
        }

        /// <summary>Takes one more reference on a COM object's wrapper, so a releaser of the copy leaves the caller's reference alive.</summary>
        public static T AddRcwRef<T>(T comObject)
        {
            if (comObject == null || !Marshal.IsComObject(comObject))
                return comObject;
            var unknown = Marshal.GetIUnknownForObject(comObject);
            try { return (T)Marshal.GetObjectForIUnknown(unknown); }
            finally { Marshal.Release(unknown); }
        }

        /// <summary>The identity of a COM object (its IUnknown), so two wrappers of one object give the same code.</summary>
        public static long GetComObjectHashCode(object comObject)
        {
            if (comObject == null || !Marshal.IsComObject(comObject))
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(comObject);
            var unknown = Marshal.GetIUnknownForObject(comObject);
            Marshal.Release(unknown);
            return unknown.ToInt64();
        }

        private readonly System.Collections.Generic.List<object> tracked = new System.Collections.Generic.List<object>();

        /// <summary>Adds an object to release when the block ends.</summary>
        public void Track(object comObject) => tracked.Add(comObject);

        public void Dispose()
        {
            foreach (var comObject in comObjects ?? new object[0])
                ReleaseComObject(comObject);
            foreach (var comObject in tracked)
                ReleaseComObject(comObject);
        }
    }
}
