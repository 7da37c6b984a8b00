namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Infra
{
	using System.ComponentModel;

	/// <summary>
	/// Base for the board configuration view models: raises PropertyChanged by name.
	/// </summary>
	public abstract class NotifyPropertyBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
