namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Models
{
	/// <summary>
	/// A saved view configuration.
	/// </summary>
	public class ViewConfigurationModel
	{
		public string Name { get; set; }
		public int Index { get; set; }
		public bool CanEdit { get; set; }
	}
}
