/*
 * Chooses a WPF DataTemplate for an item by finding the template in a list, settable from XAML or
 * code, whose DataType equals the item's runtime type, and throws when no template matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class DataTemplateList : List<DataTemplate>
{
}

/// <summary>
/// ViewModel based(or data shape) template selector.
/// https://wpflocalization.codeplex.com/wikipage?title=IndependentViewModelsCoexistence
/// </summary>
public class DataTypeTemplateSelector : DataTemplateSelector 
{
    public DataTypeTemplateSelector()
    {
        DataTemplates = new DataTemplateList();
    }

    /// <summary>
    /// You can specify the template in XAML (or code)
    /// </summary>
    public DataTemplateList DataTemplates
    {
        get;
        set;
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        var typeOfItem = item.GetType();

        // Matching uses exact type equality, so a template for a base class never matches a
        // derived item; if several match, the first in list order wins.
        var itemTemplate = DataTemplates.FirstOrDefault(t => (Type)t.DataType == typeOfItem);
        if (itemTemplate == null)
        {
            throw new Exception($"{nameof(DataTypeTemplateSelector)} not fount a template by type '{item.GetType()}'");
        }

        return itemTemplate;
    }
}
