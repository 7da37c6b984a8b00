/*
 * A list of doubles that answers indexed reads and its count through IDoubleListNet.
 */
using System;
using System.Collections.Generic;
using RT_ExpImpDxf;

namespace Melnotro.Dxf.Tools
{
    internal class DoubleList : List<Double>, IDoubleListNet
    {
        public double Get(int argIndex) => this[argIndex];
        public int GetCount() => Count;
    }
}
