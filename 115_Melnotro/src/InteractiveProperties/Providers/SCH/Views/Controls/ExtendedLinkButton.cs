/*
 * Subclasses the library LinkButton and re-registers IsEnabled metadata for this type with a
 * default of true, a change callback and a coercion callback that passes the value through
 * unchanged.
 */
using System.Windows;
using Melnotro.Controls.Wpf;

namespace InteractiveProperties.Providers.SCH.Views.Controls
{
	/// <summary> Melnotro.Controls.Wpf.LinkButton allows extending this control
	/// for Parameter Editor applications. </summary>
	public class ExtendedLinkButton : Melnotro.Controls.Wpf.LinkButton
	{
		static ExtendedLinkButton()
		{
			// OverrideMetadata runs in the static constructor because WPF allows it once per type,
			// before any instance exists.
			UIElement.IsEnabledProperty.OverrideMetadata(
				typeof(ExtendedLinkButton), new UIPropertyMetadata(
					true, IsEnabledPropertyChanged, CoerceIsEnabled));
		}
		
		private static void IsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
		}

		private static object CoerceIsEnabled(DependencyObject source, object value)
		{
			return value;
		}
	}
}
