/*
 * Base for layer editors. Setting LayerName raises change notices for both the name and IsChanged,
 * and subclasses compute IsChanged in GetIsChanged. The IDataErrorInfo indexer sends each property
 * to ValidateProperty, which reports no error unless a subclass overrides it, and Error is always
 * null.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System.ComponentModel;
	using Infra;

	/// <summary>
	/// Base of the layer editors: the edited name, validation by property and the changed state.
	/// </summary>
	public abstract class LayerEditorViewModel : NotifyPropertyBase, IDataErrorInfo
	{
		private string layerName;

		public string LayerName
		{
			get { return layerName; }
			set
			{
				layerName = value;
				RaisePropertyChanged(nameof(LayerName));
				RaisePropertyChanged(nameof(IsChanged));
			}
		}

		public bool IsValid { get; protected set; } = true;

		public bool RestrictEdit { get; protected set; }

		public bool IsChanged { get { return GetIsChanged(); } }

		protected abstract bool GetIsChanged();

		protected virtual string ValidateProperty(string propertyName)
		{
			return null;
		}

		public string this[string columnName] { get { return ValidateProperty(columnName); } }

		public string Error { get { return null; } }
	}
}
