using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers
{
	/// <summary>
	/// Pairs a power object's original name with an editable new name that raises a change notice
	/// when set.
	/// </summary>
	public class SchPowerObjectNameMap : NotifyPropertyChangedBase
	{
		public SchPowerObjectNameMap(string originalName, string newName)
		{
			OriginalName = originalName;
			// A null new name falls back to the original name, so NewName starts with the current
			// name.
			this.newName = newName ?? originalName;
		}

		public string OriginalName { get; }

		public string NewName
		{
			get => newName;
			set => Set(ref newName, value);
		}

		private string newName;
	}
}
