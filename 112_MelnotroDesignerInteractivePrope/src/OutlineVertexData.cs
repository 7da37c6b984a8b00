/*
 * Stores a vertex's X, Y and angle as nullable values, so a partial edit can be held and merged
 * onto another vertex by ApplyOther.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
	public class OutlineVertexData
	{
		public int? X { get; private set; }
		public int? Y { get; private set; }
		public double? Angle { get; private set; }

		public OutlineVertexData() { }

		public OutlineVertexData(int x, int y, double angle)
		{
			X = x;
			Y = y;
			Angle = angle;
		}

		public void SetX(int x)
		{
			X = x;
		}

		public void SetY(int y)
		{
			Y = y;
		}

		public void SetAngle(double angle) 
		{
			Angle = angle;
		}

		/// <summary>
		/// Copies only the non-null fields of other; if other has only Y set to 5, just Y changes
		/// and X and Angle keep their values.
		/// </summary>
		public void ApplyOther(OutlineVertexData other)
		{
			if (other.X != null)
				X = other.X.Value;
			if (other.Y != null)
				Y = other.Y.Value;
			if (other.Angle != null) 
				Angle = other.Angle.Value;
		}

		/// <summary>
		/// True for an instance built with the empty constructor before any setter or ApplyOther
		/// call gives it a value.
		/// </summary>
		public bool IsEmpty()
		{
			return X == null && Y == null && Angle == null;
		}
	}
}
