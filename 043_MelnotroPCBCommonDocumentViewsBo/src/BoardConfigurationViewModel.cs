namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System.Collections.Generic;
	using System.Linq;
	using Infra;

	/// <summary>
	/// The board configuration panel's state that the layer tree adapters use: component layer
	/// display switches, batched board refreshes and saved visibility states.
	/// </summary>
	public class BoardConfigurationViewModel : NotifyPropertyBase
	{
		private readonly Dictionary<string, Dictionary<uint, bool>> storedVisibility = new Dictionary<string, Dictionary<uint, bool>>();
		private int refreshPostponed;

		public bool DisplaySeparateComponentLayers { get; set; }

		public bool EnableSeparateComponentLayers { get; set; }

		public void PostponeBoardRefreshAndModify()
		{
			refreshPostponed++;
		}

		/// <summary>
		/// The last commit of a batch refreshes the panel once.
		/// </summary>
		public void CommitBoardRefreshAndModify()
		{
			if (refreshPostponed > 0 && --refreshPostponed == 0)
			{
				RaisePropertyChanged(string.Empty);
			}
		}

		public void StoreCurrentStateOfLayerVisibility(string key, IEnumerable<ILayerViewModel> layers)
		{
			storedVisibility[key] = layers.GroupBy(x => x.ModelId).ToDictionary(x => x.Key, x => x.First().IsVisible);
		}

		public void RestoreCurrentStateOfLayerVisibility(string key, IEnumerable<ILayerViewModel> layers)
		{
			Dictionary<uint, bool> stored;
			if (!storedVisibility.TryGetValue(key, out stored))
			{
				return;
			}
			foreach (var layer in layers)
			{
				bool isVisible;
				if (stored.TryGetValue(layer.ModelId, out isVisible))
				{
					layer.IsVisible = isVisible;
				}
			}
		}
	}
}
