using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Use this attribute to override default DataObject property name passing to generically created editors.
/// Default property name is the name of a property which was registered in a view.
/// 
/// <remarks>
/// Most editors have DataObject property which allows to explicitly defined a property name which will be used as
/// a property name for additional DataObject generation to work with to <see cref="SchBaseEditor"/>s.
/// </remarks>
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class DataObjectPropertyNameAttribute : Attribute
{
    /// <summary>
    /// The name is stored as given. Null or empty values are not checked here.
    /// </summary>
    public DataObjectPropertyNameAttribute(string dataObjectPropertyName)
    {
        DataObjectPropertyName = dataObjectPropertyName;
    }

    public string DataObjectPropertyName { get;}
}
