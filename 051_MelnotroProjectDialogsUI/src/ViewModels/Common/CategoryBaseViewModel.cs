/*
 * Abstract base for a selectable category entry: subclasses supply the name, category type and
 * location, and may hide the entry or extend Select, while UnSelect always clears the flag.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
	using Melnotro.Controls.Wpf;
	using Melnotro.ProjectDialogs.Interfaces;
	using Melnotro.ProjectDialogs.Interfaces.Enums;

	public abstract class CategoryBaseViewModel : NotifyPropertyChangedBase
	{
		public abstract string Name { get; }

		public abstract ProjectCategoryType CategoryType { get; }

		public abstract LocationType Location { get; }

		public bool Selected { get; private set; } = false;

		public virtual void Select()
		{
			this.Selected = true;
		}

		public void UnSelect()
		{
			this.Selected = false;
		}

		public virtual bool IsShown { get { return true;} }
	}
}
