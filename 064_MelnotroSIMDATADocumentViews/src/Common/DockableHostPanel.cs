using System;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.SimData.DocumentViews.Common
{
	/// <summary>
	/// Holds a WPF control for a native chart window: docked into the window whose handle it is
	/// given, shown or hidden with it.
	/// </summary>
	public class DockableHostPanel
	{
		private IntPtr parentHandle;

		public DockableHostPanel(Control control)
		{
			Control = control;
		}

		public Control Control { get; }

		public Thickness Margin
		{
			get => Control.Margin;
			set => Control.Margin = value;
		}

		public void Dock(IntPtr hwndParent)
		{
			parentHandle = hwndParent;
		}

		public bool IsDocked(IntPtr hwndParent)
		{
			return parentHandle != IntPtr.Zero && parentHandle == hwndParent;
		}

		public void UpdateSize()
		{
			Control.InvalidateMeasure();
		}

		public void Show()
		{
			Control.Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			Control.Visibility = Visibility.Collapsed;
		}
	}
}
