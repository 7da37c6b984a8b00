/*
 * Hosts WPF table controls inside native parent windows for two host callback interfaces, one for
 * expression measurement tables and one for sensitivity tables. Each explicit CreateTable wraps a
 * control in a DockableHostPanel, docks it into the parent window handle and returns a GCHandle to
 * that panel as an opaque IntPtr. Every later call passes that IntPtr back, and GetHostPanel turns
 * it into the panel again. The public CreateTable and SetTableChart do nothing; calls made through
 * either interface reach the explicit implementations.
 */
using Melnotro.SimData.DocumentViews.Common;
using Melnotro.SimData.DocumentViews.ViewModels;
using Melnotro.SimData.DocumentViews.Views;
using Melnotro.SimData.DocumentViews.Views.Controls;
using SDFInterfaces;
using SDFInterfaces.Include;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.SimData.DocumentViews
{
	public class Callback : IMeasTableCallback, ISensTableCallback
	{
		/// <summary>
		/// Only reached when called on the Callback type itself; interface callers get the explicit
		/// versions below.
		/// </summary>
		public IntPtr CreateTable(IntPtr argHwndParent)
		{
			return IntPtr.Zero;
		}

		IntPtr IMeasTableCallback.CreateTable(IntPtr argHwndParent)
		{
			// InChartMode is set because this table is created for a chart.
			var control = new ExpressionMeasurementTable { DataContext = new ExpressionMeasurementTableViewModel { InChartMode = true } };

			var host = new DockableHostPanel(control);
			host.Margin = new Thickness(left: 20, top: 40, right: 20, bottom: 20);
			host.Dock(argHwndParent);

			// The GCHandle keeps the panel reachable while only native code holds the IntPtr;
			// callers must pass this exact value back to the other methods.
			return (IntPtr)GCHandle.Alloc(host);
		}

		IntPtr ISensTableCallback.CreateTable(IntPtr argHwndParent)
		{
			var control = new SensitivityTable { DataContext = new SensitivityTableViewModel() };

			var host = new DockableHostPanel(control);
			host.Margin = new Thickness(left: 20, top: 40, right: 20, bottom: 20);
			host.Dock(argHwndParent);

			return (IntPtr)GCHandle.Alloc(host);
		}

		public bool IsTableValid(IntPtr argControl, IntPtr argHwndParent)
		{
			// Yields false when the handle is zero or its target is not a DockableHostPanel.
			return GetHostPanel(argControl)?.IsDocked(argHwndParent) ?? false;
		}

		public void SetTableChart(IntPtr argControl, IChart argChart)
		{
		}

		void IMeasTableCallback.SetTableChart(IntPtr argControl, IChart argChart)
		{
			var table = GetHostPanel(argControl)?.Control as ExpressionMeasurementTable;
			// The chart passed in only supplies a related chart id; the table is fed the chart
			// that its parent finds by that id, and any null along the chain gives a null chart.
			var chartId = argChart?.GetProperty_RelatedChartId();
			var chart = argChart?.GetProperty_Parent()?.GetProperty_ChartById(chartId);

			if (table == null)
				return;

			// Runs even when chart is null, so the view model receives a null chart.
			table.ViewModel.UpdateMeasurementsList(chart, isQueryFromCallback: true);
		}

		void ISensTableCallback.SetTableChart(IntPtr argControl, IChart argChart)
		{
			if (GetHostPanel(argControl)?.Control is SensitivityTable table)
			{
				table.ViewModel.UpdateParameterList(argChart);
			}
		}

		public void UpdateTableSize(IntPtr argControl)
		{
			GetHostPanel(argControl)?.UpdateSize();
		}

		public void SetTableColor(IntPtr argControl, uint argBgColor, uint argForeColor)
		{
			var host = GetHostPanel(argControl);

			if (host?.Control == null)
				return;

			host.Control.Background = ColorToBrush(argBgColor);
			host.Control.Foreground = ColorToBrush(argForeColor);
		}

		public void ShowTable(IntPtr argControl, bool argShow)
		{
			var host = GetHostPanel(argControl);

			if (host == null)
				return;

			if (argShow)
				host.Show();
			else
				host.Hide();
		}

		private Brush ColorToBrush(uint color)
		{
			// BitConverter follows machine byte order; on a little-endian machine 0x00FF8000 gives
			// bytes [0x00, 0x80, 0xFF, 0x00], so r = 0xFF, g = 0x80, b = 0x00 and the top byte is
			// ignored.
			var bytes = BitConverter.GetBytes(color);

			return new SolidColorBrush(Color.FromRgb(r: bytes[2], g: bytes[1], b: bytes[0]));
		}

		private DockableHostPanel GetHostPanel(IntPtr control)
		{
			if (control == IntPtr.Zero)
				return null;

			// Casting back to GCHandle is only valid for values produced by GCHandle.Alloc in
			// CreateTable.
			return ((GCHandle)control).Target as DockableHostPanel;
		}
	}
}
