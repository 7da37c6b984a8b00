/*
 * Immutable value for one connection point: its location, the object and segment that own it, and
 * a size. Equality compares all four fields, so instances can be used as keys and set members.
 */
using System;
using System.Diagnostics;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Har.Base.Design
{
	[DebuggerDisplay("ConnectionInfo {Location}")]
	public class ConnectionInfo : IEquatable<ConnectionInfo>
	{
		public Point Location { get; }
		public Layer2Id OwnerObjectId { get; }
		public Layer2Id OwnerSegmentId { get; }
		public TSize Size { get; }

		public ConnectionInfo(Point location, Layer2Id ownerObjectId, Layer2Id ownerSegmentId, TSize size)
		{
			Location = location;
			OwnerObjectId = ownerObjectId;
			OwnerSegmentId = ownerSegmentId;
			Size = size;
		}

		public override bool Equals(object obj)
		{
			return obj is ConnectionInfo other && Equals(other);
		}

		public bool Equals(ConnectionInfo other)
		{
			return other != null
				   && Location == other.Location
				   && OwnerObjectId == other.OwnerObjectId
				   && OwnerSegmentId == other.OwnerSegmentId
				   && Size == other.Size;
		}

		/// <summary>
		/// The hash combines Location and the two owner ids with multiply-by-31 steps, and
		/// unchecked lets overflow wrap. Size is not mixed in, but equal instances still get equal
		/// hashes because equality only adds the Size check.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = 19;
			hashCode = unchecked(hashCode * 31 + Location.GetHashCode());
			hashCode = unchecked(hashCode * 31 + OwnerObjectId.GetHashCode());
			hashCode = unchecked(hashCode * 31 + OwnerSegmentId.GetHashCode());
			return hashCode;
		}
	}
}
