// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers.Contract: argument checks that throw the given exception.
using System;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers
{
    public static class Contract
    {
        public static void Requires<TException>(bool condition) where TException : Exception, new()
        {
            if (!condition)
                throw new TException();
        }
    }
}
