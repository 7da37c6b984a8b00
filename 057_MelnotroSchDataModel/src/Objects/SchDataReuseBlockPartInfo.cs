using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One sheet object that came from a reuse block: its unique id on the sheet and in the block.
	/// </summary>
	public class SchDataReuseBlockPartInfo : ISchDataReuseBlockPartInfo
	{
		private readonly string uniqueId;
		private readonly string uniqueIdInReuseBlock;

		public SchDataReuseBlockPartInfo(string uniqueId, string uniqueIdInReuseBlock)
		{
			this.uniqueId = uniqueId ?? string.Empty;
			this.uniqueIdInReuseBlock = uniqueIdInReuseBlock ?? string.Empty;
		}

		public string GetUniqueId() => uniqueId;

		public string GetUniqueIdInReuseBlock() => uniqueIdInReuseBlock;

		/// <summary>
		/// False once the object has left the sheet, which dissolves the block.
		/// </summary>
		public bool IsPresent { get; set; } = true;
	}
}
