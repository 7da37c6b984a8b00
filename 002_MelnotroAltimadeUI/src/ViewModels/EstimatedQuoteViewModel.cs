using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Altimade.Contracts.Model;
using Melnotro.Altimade.UI.Controls.StackedChart;
using Melnotro.Altimade.UI.Infrastructure.ViewModels;

namespace Melnotro.Altimade.UI.ViewModels;

/// <summary>
/// The estimated quote of a project for a number of boards: its cost breakdown, the total and the
/// cost per board, and the chart segments over the view's width.
/// </summary>
public class EstimatedQuoteViewModel : ViewModelBase
{
    private readonly IEstimatedQuote quote;
    private List<IQuoteCostItem> costItems = new List<IQuoteCostItem>();
    private string boardCount = "1";
    private double chartWidth;

    public EstimatedQuoteViewModel(IEstimatedQuote quote)
    {
        this.quote = quote;
    }

    /// <summary>
    /// Raised when the breakdown or its chart widths change, so the charts lay themselves out again.
    /// </summary>
    public event EventHandler BreakdownItemsChanged;

    /// <summary>
    /// The number of boards as typed; a text that is not a positive number keeps the last quote.
    /// </summary>
    public string BoardCount
    {
        get => boardCount;
        set
        {
            boardCount = value;
            RaisePropertyChanged();
            Recalculate();
        }
    }

    public IReadOnlyList<StackedChartItem> BreakdownItems { get; private set; } = new StackedChartItem[0];

    public double TotalCost { get; private set; }

    public double CostPerBoard { get; private set; }

    public override void Initialize(object options = null)
    {
        costItems = quote.CostItems.ToList();
        Recalculate();
    }

    public void NotifySizeChanged(double width)
    {
        chartWidth = width;
        UpdateChart();
    }

    /// <summary>
    /// Each cost is paid once plus for each board: fixed cost + unit cost x boards.
    /// </summary>
    private void Recalculate()
    {
        if (!int.TryParse(boardCount, out var count) || count <= 0)
        {
            return;
        }

        BreakdownItems = costItems.Select(item => new StackedChartItem(item.Name, item.FixedCost + item.UnitCost * count)).ToList();
        TotalCost = BreakdownItems.Sum(item => item.Value);
        CostPerBoard = TotalCost / count;
        RaisePropertyChanged(nameof(BreakdownItems));
        RaisePropertyChanged(nameof(TotalCost));
        RaisePropertyChanged(nameof(CostPerBoard));
        UpdateChart();
    }

    /// <summary>
    /// Shares the width among the segments by their part of the total.
    /// </summary>
    private void UpdateChart()
    {
        foreach (var item in BreakdownItems)
        {
            item.Width = TotalCost > 0 ? chartWidth * item.Value / TotalCost : 0;
        }
        BreakdownItemsChanged?.Invoke(this, EventArgs.Empty);
    }
}
