using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// A set of bits that grows to hold the highest bit set; bits past the end read as clear.
    /// </summary>
    public class Bits : IBits
    {
        private readonly List<bool> bits = new List<bool>();

        public int GetSize() => bits.Count;

        public bool GetBit(int argBitIndex) => argBitIndex >= 0 && argBitIndex < bits.Count && bits[argBitIndex];

        public void SetBit(int argBitIndex, bool argValue)
        {
            while (bits.Count <= argBitIndex)
            {
                bits.Add(false);
            }
            bits[argBitIndex] = argValue;
        }
    }
}
