/*
 * A XAML markup extension that lets markup supply a typed int, double, float, bool or decimal
 * value instead of a string. Each setter overwrites the same field, so the last one set wins.
 * ProvideValue returns that value boxed, or null when none was set.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using DevExpress.Xpf.Grid;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class SystemTypeExtension : MarkupExtension
    {
        private object parameter;

        public int Int
        {
            set { parameter = value; }
        }

        public double Double
        {
            set { parameter = value; }
        }

        public float Float
        {
            set { parameter = value; }
        }

        public bool Bool
        {
            set { parameter = value; }
        }

        public decimal Decimal
        {
            set { parameter = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return parameter;
        }
    }
}
