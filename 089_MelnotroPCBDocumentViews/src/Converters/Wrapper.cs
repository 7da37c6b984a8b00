/*
 * Dependency object that carries the diff-pair flag, the unit converter and the unit system as
 * bindable properties, so a converter holding it reads their current values at conversion time.
 * LengthValueConverter takes Converter and Units from it, and GlossLengthValueConverter's input
 * parsing reads IsDiffPair.
 */
using Melnotro.PCB.DocumentViews.Repositories;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Converters
{
    using System.Windows;

    public class Wrapper : DependencyObject
    {

        public bool IsDiffPair
        {
            get { return (bool)this.GetValue(IsDiffPairProperty); }
            set { this.SetValue(IsDiffPairProperty, value); }
        }

        /// <summary>
        /// IValueConverter here is the Repositories interface, not the WPF one.
        /// </summary>
        public IValueConverter Converter
        {
            get { return (IValueConverter)this.GetValue(ConverterProperty); }
            set { this.SetValue(ConverterProperty, value); }
        }

        public TUnit Units
        {
            get { return (TUnit)this.GetValue(UnitsProperty); }
            set { this.SetValue(UnitsProperty, value); }
        }

        public static readonly DependencyProperty UnitsProperty =
            DependencyProperty.Register("Units", typeof(TUnit), typeof(Wrapper), new PropertyMetadata(TUnit.eMetric));

        public static readonly DependencyProperty ConverterProperty =
            DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(Wrapper), new PropertyMetadata(null));

        public static readonly DependencyProperty IsDiffPairProperty =
          DependencyProperty.Register("IsDiffPair", typeof(bool), typeof(Wrapper), new PropertyMetadata(false));


    }
}
