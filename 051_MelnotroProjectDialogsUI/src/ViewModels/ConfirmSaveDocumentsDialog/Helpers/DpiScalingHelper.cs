namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Media;

	/// <summary>
	/// The DPI scaling.
	/// </summary>
	public enum DpiScaling
	{
		/// <summary>
		/// The DPI normal.
		/// </summary>
		DpiNormal = 0,

		/// <summary>
		/// The DPI scale 2.
		/// </summary>
		DpiScale2 = 1,
	}

	/// <summary>
	/// The helper class for the DpiScalingHelper.
	/// </summary>
	public static class DpiScalingHelper
	{
		/// <summary>
		/// 144 DPI is 150% of the 96 DPI WPF reference; at or above it the _x2 images are used.
		/// </summary>
		private const int DpiScalingLargeSize = 144;

		private const int DpiDefaultValue = 96;

		/// <summary>
		/// Gets the current dpi scaling.
		/// </summary>
		/// <returns>The <see cref="DpiScaling"/>.</returns>
		public static DpiScaling GetDpiScaling()
		{
			// Transforming a unit point gives the device scale per axis, e.g. 1.5 at 144 DPI,
			// which is then multiplied by 96.
			Point pnt = TransformDpiToPixels(new Point(1.0, 1.0));
			if ((int)pnt.X < DpiScalingLargeSize && (int)pnt.Y < DpiScalingLargeSize)
			{
				return DpiScaling.DpiNormal;
			}
			else
			{
				return DpiScaling.DpiScale2;
			}
		}

		private static Point TransformDpiToPixels(Point pointInDpi)
		{
			var matrix = Matrix.Identity;
			// A throw-away HwndSource is created only to read the device transform, and disposed
			// right after.
			using (var hwndSource = new HwndSource(new HwndSourceParameters()))
			{
				// This can only happen if hwndSource is null. A HwndSource is returned.
				// However Microsoft's contracts which is missing from the static fuction above
				// says that hwndSource may be null, so this code is needed for Code Contracts
				// and Solid Code.
				if (hwndSource.CompositionTarget != null)
				{
					Matrix m = hwndSource.CompositionTarget.TransformToDevice;
					matrix.Scale(m.M11, m.M22);
				}
			}

			var pnt = matrix.Transform(pointInDpi);

			// Scale puts the dpi into [1..k] space. Need to scale it into [96..k] space
			// 96dpi is the reference for WPF, so normal desktop scaling is 1.2 (120 dpi over 96)
			pnt.X = pnt.X * DpiDefaultValue;
			pnt.Y = pnt.Y * DpiDefaultValue;
			return pnt;
		}
	}
}
