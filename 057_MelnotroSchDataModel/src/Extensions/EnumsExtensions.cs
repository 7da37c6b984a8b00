/*
 * Extension helpers for the schematic enums. They rotate and mirror quarter-turn orientations with
 * wrap-around, range-check enum values, build a sheet size label from the preference singleton,
 * and pick a connectivity tolerance per unit system.
 */
using Melnotro.Sch.Base.Utils;
using Rt_Schematic;
using Melnotro.Sch.DataModel.Preferences;

// ReSharper disable once CheckNamespace
namespace Melnotro.Sch.DataModel.Extensions
{
	public static class EnumsExtensions
	{
		/// <summary>
		/// Adds the step count of rotateBy to the orientation and wraps back by four steps past 270
		/// degrees. For example, 270 rotated left by 90 goes one step past the top value and wraps
		/// to 0 degrees.
		/// </summary>
		public static TRotationBy90 RotateLeft(this TRotationBy90 orientation, TRotationBy90 rotateBy = TRotationBy90.eRotate90Degrees)
		{
			TRotationBy90 result = orientation + (int)rotateBy;
			if (result > TRotationBy90.eRotate270Degrees)
			{
				result -= 4;
			}

			return result;
		}

		/// <summary>
		/// The inverse of RotateLeft: subtracts steps and wraps forward by four below 0 degrees, so
		/// 0 rotated right by 90 gives 270 degrees.
		/// </summary>
		public static TRotationBy90 RotateRight(this TRotationBy90 orientation, TRotationBy90 rotateBy = TRotationBy90.eRotate90Degrees)
		{
			TRotationBy90 result = orientation - (int)rotateBy;
			if (result < TRotationBy90.eRotate0Degrees)
			{
				result += 4;
			}

			return result;
		}

		/// <summary>
		/// Negates the quarter-turn count modulo four. One quarter turn becomes three, three
		/// becomes one, two stays two, and zero becomes four, which the wrap turns back into zero.
		/// </summary>
		public static TRotationBy90 Mirror(this TRotationBy90 orientation)
		{
			TRotationBy90 result = (TRotationBy90)(4 - (int)orientation);
			if (result > TRotationBy90.eRotate270Degrees)
			{
				result -= 4;
			}

			return result;
		}

		/// <summary>
		/// True only for values between the first and last named members inclusive. This lets
		/// callers reject out-of-range integers cast into the enum.
		/// </summary>
		public static bool IsInRange(this TParameterType parameterType)
		{
			return parameterType >= TParameterType.eTextParameter && parameterType <= TParameterType.eBooleanParameter;
		}

		public static bool IsInRange(this TLineStyle lineStyle)
		{
			return lineStyle >= TLineStyle.eLineStyleSolid && lineStyle <= TLineStyle.eLineStyleDotted;
		}

		public static bool IsInRange(this TSize size)
		{
			return size >= TSize.eSiz10 && size <= TSize.eSiz18;
		}

		/// <summary>
		/// Produces "X x Y", with each dimension from the preferences converted to a string in the
		/// requested unit system.
		/// </summary>
		public static string SheetSizeDescription(this TSheetStyle sheetStyle, TUnitSystem unit)
		{
			SchDataPreferences prefs = SchDataPreferences.Instance;

			int x = prefs.GetSheetStyleXSize(sheetStyle);
			int y = prefs.GetSheetStyleYSize(sheetStyle);
			return UnitConverter.CoordUnitToString(x, unit) + " x " + UnitConverter.CoordUnitToString(y, unit);
		}

		/// <summary>
		/// Metric gets a fixed nonzero tolerance; every other unit system gets zero.
		/// </summary>
		public static int GetConnectivityTolerance(this TUnitSystem unitSystem)
		{
			return unitSystem == TUnitSystem.eMetric ? 20000 : 0;
		}
	}
}
