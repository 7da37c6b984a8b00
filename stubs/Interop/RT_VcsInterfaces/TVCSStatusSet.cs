// Stand-in for the host's interop set RT_VcsInterfaces.TVCSStatusSet.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RT_VcsInterfaces
{
    public struct TVCSStatusSet : IEnumerable<TVCSStatus>
    {
        public byte[] RawData;

        public TVCSStatusSet(TVCSStatus[] values)
        {
            RawData = Basic.SetConverter<TVCSStatus>.SetToByteArray(values);
        }

        public TVCSStatus[] GetValues() => RawData == null ? new TVCSStatus[0] : Basic.SetConverter<TVCSStatus>.ByteArrayToSet(RawData);

        /// <summary>An unset set (no data) is not allocated.</summary>
        public bool Allocated => RawData != null;

        public bool ContainsValue(TVCSStatus value) => GetValues().Contains(value);

        public void Add(TVCSStatus value) => RawData = Basic.SetConverter<TVCSStatus>.SetToByteArray(GetValues().Concat(new[] { value }).ToArray());

        public IEnumerator<TVCSStatus> GetEnumerator() => ((IEnumerable<TVCSStatus>)GetValues()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
