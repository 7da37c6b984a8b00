/*
 * Keeps five label-and-value rows equally wide: after a value text block changes size, the code
 * waits for layout, finds the widest of the five value text blocks and gives every row panel that
 * width plus the label column and a margin. A flag stops further size changes from queuing more
 * passes.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
	public partial class BoardSizeView
	{
		private const double AdditionalOffset = 5;
		private const double LabelColumnWidth = 110;

		/// <summary>
		/// True from the first size change until the queued pass ends, so size changes raised in
		/// between are ignored.
		/// </summary>
		private bool valueTextBlockSizeAdjustingIsProcessing;

		public BoardSizeView()
		{
			InitializeComponent();
		}

		private void ValueTextBlockOnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			if (valueTextBlockSizeAdjustingIsProcessing)
			{
				return;
			}

			valueTextBlockSizeAdjustingIsProcessing = true;

			// Loaded priority runs the pass after layout, so ActualWidth holds measured values.
			Dispatcher.InvokeAsync(() =>
			{
				System.Windows.Controls.TextBlock maxWidthTextBlock = null;
				foreach (var valueTextBlock in EnumerateValueTextBlocks())
				{
					if (maxWidthTextBlock == null)
					{
						maxWidthTextBlock = valueTextBlock;
					}
					else
					{
						maxWidthTextBlock = valueTextBlock.ActualWidth > maxWidthTextBlock.ActualWidth ? valueTextBlock : maxWidthTextBlock;
					}
				}

				foreach (var panel in EnumeratePanels())
				{
					// For a widest value of 80, each panel gets 110 + 80 + 5 = 195.
					panel.Width = LabelColumnWidth + maxWidthTextBlock.ActualWidth + AdditionalOffset;
				}

				valueTextBlockSizeAdjustingIsProcessing = false;
			}, DispatcherPriority.Loaded);
		}

		private IEnumerable<System.Windows.Controls.TextBlock> EnumerateValueTextBlocks()
		{
			yield return HorizontalTextBlock;
			yield return VerticalTextBlock;
			yield return AreaTextBlock;
			yield return ComponentsAreaTextBlock;
			yield return DensityTextBlock;
		}

		private IEnumerable<System.Windows.Controls.Panel> EnumeratePanels()
		{
			yield return HorizontalPanel;
			yield return VerticalPanel;
			yield return AreaPanel;
			yield return ComponentsAreaPanel;
			yield return DensityPanel;
		}
	}
}
