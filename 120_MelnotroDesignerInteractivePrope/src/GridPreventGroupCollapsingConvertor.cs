using System;
using Windows = System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// This class is designed to convert <see cref="RowAllowEventArgs"/> object into a new <see cref="GridGroupCollapsing"/> object.
/// </summary>
public class GridPreventGroupCollapsingConvertor : EventArgsConverterBase<RowAllowEventArgs>
{
    protected override object Convert(object sender, RowAllowEventArgs args)
    {
        // Wraps the event args so the handler can cancel the collapse through them.
        return new GridGroupCollapsing(args);
    }
}
