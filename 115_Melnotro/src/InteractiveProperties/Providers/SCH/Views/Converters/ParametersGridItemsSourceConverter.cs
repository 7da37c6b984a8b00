/*
 * Multi-binding converter that filters a parameter collection for a grid. When it gets exactly two
 * values, a SchParameterWrapperCollection and a SchGenericComponentViewModel, it returns a new
 * observable collection with only the parameters that the view model's generic parameter model
 * supports. Any other input passes the first value through unchanged, and converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

namespace InteractiveProperties.Providers.SCH.Views.Converters
{
    public class ParametersGridItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 2)
            {
                if (values[0] is SchParameterWrapperCollection parameters)
                {
                    switch (values[1])
                    {
                        case SchGenericComponentViewModel viewModel:
                            // Filtering runs again each time the binding re-evaluates either of
                            // its inputs.
                            return new ObservableCollectionEx<ISchParameter>(
                                parameters.Where(p => viewModel.GenericParametersModel.IsSupportedGenericParameter(p)));
                    }
                }
            }

            // Reached for a wrong value count, another first-value type or another kind of view
            // model.
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
