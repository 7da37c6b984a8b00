// Stand-in for the Teigha library's Teigha.Runtime.WrapperAttribute: names the drawing class an entity type wraps.
using System;

namespace Teigha.Runtime
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class WrapperAttribute : Attribute
    {
        public WrapperAttribute(string wrappedClass)
        {
            WrappedClass = wrappedClass;
        }

        public string WrappedClass { get; }
    }
}
