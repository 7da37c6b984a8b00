/*
 * Attaches per-element metadata and ties a WPF element's visibility, enabled state, value-defined
 * flag and searchability to an IViewModelProperty through data bindings. The Get/Set pairs are the
 * standard accessors for three attached properties registered on this class. AttachBindings
 * creates one binding per target property, with the view-model property as source, and both clear
 * methods remove those same four bindings.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
#pragma warning disable CA2214

namespace Melnotro.Designer.InteractiveProperties.Views;

public class VmProperty : DependencyObject
{
	/// <summary>
	/// Defaults to null; ClearAttachBindings only clears bindings when this holds a non-empty
	/// value.
	/// </summary>
	public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached("Name", typeof(string),
		typeof(VmProperty),
		new PropertyMetadata(null));

	/// <summary>
	/// Nullable so the default null stays distinct from an explicit true or false.
	/// </summary>
	public static readonly DependencyProperty IsSearchableProperty =
		DependencyProperty.RegisterAttached("IsSearchable", typeof(bool?),
			typeof(VmProperty),
			new PropertyMetadata(null));

	/// <summary>
	/// Plain bool defaulting to false; no binding in this class targets it.
	/// </summary>
	public static readonly DependencyProperty IsExceptPropertyProperty =
		DependencyProperty.RegisterAttached("IsExceptProperty", typeof(bool),
			typeof(VmProperty), new PropertyMetadata(false));

	public static bool GetIsExceptProperty(DependencyObject obj)
	{
		return (bool)obj.GetValue(IsExceptPropertyProperty);
	}

	public static void SetIsExceptProperty(DependencyObject obj, bool value)
	{
		obj.SetValue(IsExceptPropertyProperty, value);
	}

	public static bool? GetIsSearchable(DependencyObject obj)
	{
		return (bool?)obj.GetValue(IsSearchableProperty);
	}

	public static void SetIsSearchable(DependencyObject obj, bool? value)
	{
		obj.SetValue(IsSearchableProperty, value);
	}

	public static string GetName(DependencyObject obj)
	{
		return (string)obj.GetValue(NameProperty);
	}

	public static void SetName(DependencyObject obj, string value)
	{
		obj.SetValue(NameProperty, value);
	}

	/// <summary>
	/// Built once and shared by every binding this class creates; the empty array means the paths
	/// carry no indexer arguments.
	/// </summary>
	private static readonly PropertyPath VisiblePath = new("Visible", []);
	private static readonly PropertyPath EnabledPath = new("Enabled", []);
	private static readonly PropertyPath ValueDefinedPath = new("ValueDefined", []);
	private static readonly PropertyPath IsSearchablePath = new("IsSearchable", []);

	/// <summary>
	/// One converter shared by all Visibility bindings; on write-back it turns Visible into true
	/// and Hidden or Collapsed into false.
	/// </summary>
	private static readonly BooleanToVisibilityConverter BooleanToVisibilityConverterInstance = new();

	/// <summary>
	/// A null or empty Name leaves all four bindings in place.
	/// </summary>
	public static void ClearAttachBindings(DependencyObject target)
	{
		if (!string.IsNullOrEmpty(GetName(target)))
		{
			BindingOperations.ClearBinding(target, UIElement.VisibilityProperty);
			BindingOperations.ClearBinding(target, UIElement.IsEnabledProperty);
			BindingOperations.ClearBinding(target, UndefinedValueService.ValueDefinedProperty);
			BindingOperations.ClearBinding(target, IsSearchableProperty);
		}
	}

	/// <summary>
	/// Same four clears without the Name check; clearing a property that has no binding does
	/// nothing.
	/// </summary>
	public static void ClearNamedAttachBindings(DependencyObject target)
	{
		BindingOperations.ClearBinding(target, UIElement.VisibilityProperty);
		BindingOperations.ClearBinding(target, UIElement.IsEnabledProperty);
		BindingOperations.ClearBinding(target, UndefinedValueService.ValueDefinedProperty);
		BindingOperations.ClearBinding(target, IsSearchableProperty);
	}

	public static void AttachBindings(IViewModelProperty property, DependencyObject target)
	{
		// The automation id comes from the view-model property's Name.
		AutomationProperties.SetAutomationId(target, property.Name);

		// TwoWay with the PropertyChanged trigger, so a Visibility change on the element is
		// converted back and written to Visible at once.
		var visibleBinding = new Binding
		{
			Source = property,
			Path = VisiblePath,
			Mode = BindingMode.TwoWay,
			UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
			Converter = BooleanToVisibilityConverterInstance,
			ValidatesOnNotifyDataErrors = false
		};
		BindingOperations.SetBinding(target, UIElement.VisibilityProperty, visibleBinding);

		var enabledBinding = new Binding
		{
			Source = property,
			Path = EnabledPath,
			Mode = BindingMode.TwoWay,
			UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
			ValidatesOnNotifyDataErrors = false
		};
		BindingOperations.SetBinding(target, UIElement.IsEnabledProperty, enabledBinding);

		// OneWay, so the service property only mirrors the source's ValueDefined and never writes
		// back.
		var valueDefinedBinding = new Binding
		{
			Source = property,
			Path = ValueDefinedPath,
			Mode = BindingMode.OneWay,
			UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
			ValidatesOnNotifyDataErrors = false
		};
		BindingOperations.SetBinding(target, UndefinedValueService.ValueDefinedProperty, valueDefinedBinding);

		var isSearchableBinding = new Binding
		{
			Source = property,
			Path = IsSearchablePath,
			Mode = BindingMode.TwoWay,
			UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
			ValidatesOnNotifyDataErrors = false
		};
		// Binds this class's own attached property, so GetIsSearchable on the element returns the
		// bound source value.
		BindingOperations.SetBinding(target, IsSearchableProperty, isSearchableBinding);
	}
}
