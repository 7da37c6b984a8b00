namespace Melnotro.Altimade.UI.Controls.StackedChart;

/// <summary>
/// One segment of a stacked chart: its label, value and the width it takes.
/// </summary>
public class StackedChartItem
{
    public StackedChartItem(string label, double value)
    {
        Label = label;
        Value = value;
    }

    public string Label { get; }

    public double Value { get; }

    public double Width { get; set; }
}
