using DXP;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Wpf;
using RT_ClientServerInterface;

namespace Melnotro.SimData.DocumentViews.ViewModels
{
	/// <summary>
	/// The data panel's context: the sim-data document it shows and the notifications its view
	/// receives.
	/// </summary>
	public class SimDataViewModel : NotifyPropertyChangedBase, IServerViewNotificationHandler
	{
		private readonly ServerDocumentReference documentReference;
		private readonly IClient client;

		public SimDataViewModel(ServerDocumentReference documentReference, IClient client)
		{
			this.documentReference = documentReference;
			this.client = client;
		}

		public IServerDocument Document => documentReference.Document;

		public void ReceiveNotification(INotification notification)
		{
		}
	}
}
