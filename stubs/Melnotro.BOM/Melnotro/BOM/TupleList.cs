// Stand-in for the host BOM engine's Melnotro.BOM.TupleList: a list of pairs with a two-argument Add.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM
{
    public class TupleList<T1, T2> : List<Tuple<T1, T2>>
    {
        public void Add(T1 item1, T2 item2) => Add(Tuple.Create(item1, item2));
    }
}
