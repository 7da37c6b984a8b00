/*
 * Base view model that adds lazy initialisation: EnsureInitialized returns a target that is
 * already non-null, and otherwise fills it from the factory, throwing InvalidOperationException if
 * the factory returns null.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
	using System;

	using Melnotro.Controls.Wpf;

	public class ViewModelBase : NotifyPropertyChangedBase
	{
		public T EnsureInitialized<T>(ref T target, Func<T> valueFactory)
		{
			T CreateValue()
			{
				T value = valueFactory();
				if (value == null)
				{
					throw new InvalidOperationException($@"{nameof(EnsureInitialized)}: {nameof(valueFactory)} returned null");
				}

				return value;
			}

			if (target != null)
			{
				return target;
			}

			target = CreateValue();
			return target;
		}
	}
}
