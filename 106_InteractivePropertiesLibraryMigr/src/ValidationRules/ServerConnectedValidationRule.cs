/*
 * Validation rule that fails while the server login check fails, showing the error text from the
 * UI service.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using InteractiveProperties.LibraryMigrator.View.Services.Interfaces;

namespace InteractiveProperties.LibraryMigrator.View.ValidationRules
{
		public class ServerConnectedValidationRule : ValidationRule
		{
				/// <summary>
				/// ValidationRule is not a DependencyObject, so the service is reached through this
				/// wrapper object, whose UIService is a dependency property that can be set by
				/// binding.
				/// </summary>
				public ValidationRuleDependencies Dependencies { get; set; }
				public override ValidationResult Validate(object value, CultureInfo cultureInfo)
				{
						// A missing wrapper or service is treated as a setup error and throws
						// instead of returning a validation result.
						if (Dependencies?.UIService == null)
						{
								throw new System.InvalidOperationException("UIService was not injected");
						}

						if (!Dependencies.UIService.CheckLoginToServer(out string errorMessage))
						{
								return new ValidationResult(false, errorMessage);
						}

						return new ValidationResult(true, string.Empty);
				}
		}

		/// <summary>
		/// Holds the IUIService as a dependency property with a null default, so XAML can supply it
		/// to a rule.
		/// </summary>
		public class ValidationRuleDependencies : DependencyObject
		{
				public IUIService UIService
				{
						get { return (IUIService)GetValue(UIServiceProperty); }
						set { SetValue(UIServiceProperty, value); }
				}

				// Using a DependencyProperty as the backing store for UIService.  This enables animation, styling, binding, etc...
				public static readonly DependencyProperty UIServiceProperty =
						DependencyProperty.Register("UIService", typeof(IUIService), typeof(ValidationRuleDependencies), new PropertyMetadata(null));
		}
}
