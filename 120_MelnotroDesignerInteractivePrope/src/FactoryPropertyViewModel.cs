/*
 * Turns a reflected .NET property into a panel property. The caption is used as given, the
 * converter comes from the converter factory, and the editor kind follows from the property's
 * type.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Makes the panel's property for a view model's .NET property: its caption, the converter its
    /// ConverterType attribute names, and the kind of editor its type asks for.
    /// </summary>
    internal class FactoryPropertyViewModel : IFactoryPropertyViewModel
    {
        private readonly IConverterFactory converterFactory;

        public FactoryPropertyViewModel(IConverterFactory converterFactory)
        {
            this.converterFactory = converterFactory;
        }

        public IViewModelProperty CreateViewModelProperty(string caption, PropertyInfo propertyInfo, PropertyAttribute propertyAttribute)
        {
            return new ViewModelProperty(propertyInfo)
            {
                Caption = caption,
                Converter = converterFactory.GetConverterForProperty(propertyInfo),
                ContentType = GetContentType(propertyInfo.PropertyType)
            };
        }

        private static ContentType GetContentType(Type type)
        {
            // Nullable types are unwrapped first, so int? becomes Integer and bool? becomes Bool.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
                return ContentType.Bool;
            // Checked before the integer types, so an enum always gets a combo box and never a
            // numeric editor.
            if (type.IsEnum)
                return ContentType.Enum;
            // Only these three types count as integers; byte or uint, for example, fall through to
            // External.
            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
                return ContentType.Integer;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return ContentType.Float;
            if (type == typeof(string))
                return ContentType.String;
            // Matches ICommand itself and every type that implements it.
            if (typeof(ICommand).IsAssignableFrom(type))
                return ContentType.Button;
            // Anything else, for example DateTime, gets External.
            return ContentType.External;
        }
    }
}
