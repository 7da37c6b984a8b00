// Stand-in for the host's interop set RT_PCB.THighlightMethodSet: the ways a highlighted object is shown.
using System.Collections.Generic;

namespace RT_PCB
{
    public class THighlightMethodSet
    {
        public THighlightMethodSet(params THighlightMethod[] methods)
        {
            Methods = new HashSet<THighlightMethod>(methods);
        }

        public ISet<THighlightMethod> Methods { get; }
    }
}
