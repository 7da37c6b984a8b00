/*
 * Code-behind for the expression measurement table; it turns mouse clicks and Ctrl shortcuts into
 * calls on the view model held in DataContext. A row click finds the row's ExpressionMeasurement
 * through the Border's child Grid, while a value click walks up the visual tree to the nearest
 * Grid and takes the value info from the TextBlock's Tag. Clicking elsewhere sends null, which the
 * view model handles like an empty selection. Focus is taken on a row click so that Ctrl+A and
 * Ctrl+C reach OnKeyDown.
 */
using Melnotro.SimData.DocumentViews.Model;
using Melnotro.SimData.DocumentViews.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MouseButton = System.Windows.Input.MouseButton;

namespace Melnotro.SimData.DocumentViews.Views.Controls
{
	public partial class ExpressionMeasurementTable
	{
		public ExpressionMeasurementTable()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Null when DataContext is not an ExpressionMeasurementTableViewModel.
		/// </summary>
		public ExpressionMeasurementTableViewModel ViewModel => DataContext as ExpressionMeasurementTableViewModel;

		private void FrameworkElement_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// Marking the request handled stops the surrounding scroll viewer from jumping to
			// whatever element asked to be shown.
			e.Handled = true;
		}

		private void OnSelectExpressionMeasurement(object sender, MouseButtonEventArgs e)
		{
			// If the sender is not a Border with a Grid child bound to an ExpressionMeasurement,
			// null is passed on, the same as clicking empty space.
			var item = (sender as Border)?.Child as Grid;
			var viewModel = item?.DataContext as ExpressionMeasurement;
			var isCtrlDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
			var isShiftDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);

			ViewModel?.SelectExpressionMeasurementWithModifier(viewModel, isCtrlDown, isShiftDown);

			// Focus lets the key handler receive Ctrl shortcuts; Handled keeps the click from
			// reaching handlers further up the tree.
			Focus();
			e.Handled = true;
		}

		private void OnSelectExpressionMeasurementValue(object sender, MouseButtonEventArgs e)
		{
			var item = sender as Melnotro.Controls.Wpf.TextBlock;
			// The value's own TextBlock has no row context, so the row comes from the nearest Grid
			// above it.
			var expressionMeasurement = FindParent<Grid>(item)?.DataContext as ExpressionMeasurement;
			var valueInfo = item?.Tag as ExpressionMeasurement.ValueInfo;

			ViewModel?.SelectExpressionMeasurementValue(expressionMeasurement, valueInfo);
		}

		private void OnClearExpressionMeasurementSelection(object sender, MouseButtonEventArgs e)
		{
			var isCtrlDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
			var isShiftDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);

			ViewModel?.SelectExpressionMeasurementWithModifier(null, isCtrlDown, isShiftDown);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Only Ctrl combinations are handled; other keys pass through untouched.
			if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
				return;

			switch (e.Key)
			{
				case Key.A:
					ViewModel.SelectAll();
					break;

				case Key.C:
					ViewModel.CopySelected();
					break;
			}
		}

		/// <summary>
		/// Returns the nearest ancestor of type T, never the child itself, and null for a null
		/// child or when the root is reached.
		/// </summary>
		private T FindParent<T>(DependencyObject child) where T : DependencyObject
		{
			//get parent item
			if (child == null)
				return null;

			var parentObject = VisualTreeHelper.GetParent(child);

			//we've reached the end of the tree
			if (parentObject == null)
				return null;

			//check if the parent matches the type we're looking for
			if (parentObject is T parent)
				return parent;
			else
			{
				//use recursion to proceed with next level
				return FindParent<T>(parentObject);
			}
		}
	}
}
