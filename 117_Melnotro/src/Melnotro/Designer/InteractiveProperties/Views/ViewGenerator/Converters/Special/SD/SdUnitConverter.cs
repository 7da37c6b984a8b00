/*
 * Multi-binding converter and validation rule for a size shown as text with its unit. Convert
 * takes the size and a MeasurementSystem, formats them with SystemDesignUnitValueConverter and
 * stores the system in an instance field. ConvertBack and Validate both parse through
 * TryConvertBack using that stored system, so Convert must have run first. Until then the field
 * holds default(MeasurementSystem). ConvertBack writes only the size back; the measurement-system
 * source gets Binding.DoNothing. A parse failure in Validate becomes an invalid ValidationResult,
 * while in ConvertBack the exception message is thrown as an Exception.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

// ReSharper disable UnusedVariable
// ReSharper disable UnusedParameter.Local

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Converters.Special.SD;

/// <summary>
///   Convert the <see cref="double" /> value to a String (representing the size value including it's unit-type) according
///   to the given <see cref="MeasurementSystem" />.
///   On the other hand, transform a string pieces back to a <see cref="Double" />  size-value, and the corresponding unit-type value :
///   (e.g. unit-type for size={'10mm','0.1','Mils'}->{EMeasurementUnit.mm,EMeasurementUnit.Inch,EMeasurementUnit.Mil}).
/// </summary>
public class SdUnitConverter : ValidationRule, IMultiValueConverter
{
  /// <summary>
  /// Pass as ConverterParameter to show an empty string for zero. Equals compares with a boxed int
  /// 0, so a boxed double 0.0 does not match.
  /// </summary>
  public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
  private readonly SystemDesignUnitValueConverter systemDesignUnitValueConverter;
  /// <summary>
  /// Shared state: written by Convert, read by TryConvertBack; every binding using this instance
  /// shares it.
  /// </summary>
  private MeasurementSystem measurementSystem;

  public SdUnitConverter()
  {
    systemDesignUnitValueConverter = new SystemDesignUnitValueConverter();
  }

  public object Convert(object[] values,
                        Type targetType,
                        object parameter,
                        CultureInfo culture)
  {
    // Exactly two values are expected: size first, then MeasurementSystem.
    if (values.Length != 2)
    {
      throw new Exception("SdUnitConverter used incorrectly");
    }

    // Unset inputs, such as during binding setup, are passed through as unset instead of failing.
    if (values[0] == DependencyProperty.UnsetValue)
    {
      return DependencyProperty.UnsetValue;
    }

    if (values[1] == DependencyProperty.UnsetValue)
    {
      return DependencyProperty.UnsetValue;
    }

    if (values[1] is not MeasurementSystem)
    {
      throw new Exception("SdUnitConverter used incorrectly");
    }

    if (Equals(parameter, ParameterZeroAsEmpty) && Equals(values[0], 0))
    {
      return string.Empty;
    }

    measurementSystem = (MeasurementSystem)values[1];
    return systemDesignUnitValueConverter.Convert(values[0], measurementSystem);
  }

  public object[] ConvertBack(object value,
                              Type[] targetTypes,
                              object parameter,
                              CultureInfo culture)
  {
    if (TryConvertBack(value, out object[] result, out string errorMessage))
    {
      return result;
    }

    throw new Exception(errorMessage);
  }

  public override ValidationResult Validate(object value,
                                            CultureInfo cultureInfo)
  {
    return new ValidationResult(TryConvertBack(value, out _, out string errorMessage), errorMessage);
  }

  private bool TryConvertBack(object value,
                              out object[] result,
                              out string errorMessage)
  {
    try
    {
      // DoNothing leaves the MeasurementSystem source unchanged.
      result = new[] {systemDesignUnitValueConverter.ConvertBack(value, measurementSystem), Binding.DoNothing};
      errorMessage = null;
      return true;
    }
    catch (Exception ex)
    {
      // Any exception from parsing is caught; its message becomes the error text.
      result = new object[] {DependencyProperty.UnsetValue, DependencyProperty.UnsetValue};
      errorMessage = ex.Message;
      return false;
    }
  }
}
