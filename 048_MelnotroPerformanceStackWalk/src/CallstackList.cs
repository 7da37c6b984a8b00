/*
 * Keeps captured call stacks in insertion order; indexed reads are checked against Count before
 * the list is touched.
 */
using System.Collections.Generic;

namespace Melnotro.Performance.StackWalk
{
    public sealed class CallstackList : ICallstackList
    {
        private readonly List<ICallstack> list = new List<ICallstack>();

        public void AddCallstack(ICallstack argValue)
        {
            list.Add(argValue);
        }

        public void Clear()
        {
            list.Clear();
        }

        public ICallstack GetCallstack(int argIndex)
        {
            Utils.CheckIndex(argIndex, Count);
            return list[argIndex];
        }

        public ICallstack this[int index] => GetCallstack(index);

        public int Count => list.Count;

        /// <summary>
        /// Order-sensitive: after the counts match, stacks are compared pairwise by position.
        /// </summary>
        public bool IsEqualTo(ICallstackList argOther)
        {
            if (argOther == null || Count != argOther.Count)
            {
                return false;
            }
            for(int index = 0; index < Count; index++)
            {
                if (!GetCallstack(index).IsEqualTo(argOther.GetCallstack(index)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
