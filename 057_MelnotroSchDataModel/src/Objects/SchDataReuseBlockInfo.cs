using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A reuse block placed on a sheet: the block's and its snippet's vault identifiers, and the
	/// sheet objects that came from it.
	/// </summary>
	public class SchDataReuseBlockInfo : ISchDataReuseBlockInfo
	{
		private readonly string id;
		private readonly string blockVaultGuid;
		private readonly string blockItemGuid;
		private readonly string blockItemRevisionGuid;
		private readonly string schSnippetVaultGuid;
		private readonly string schSnippetItemGuid;
		private readonly string schSnippetItemRevisionGuid;
		private readonly List<ISchDataReuseBlockPartInfo> partInfoList = new List<ISchDataReuseBlockPartInfo>();

		public SchDataReuseBlockInfo(string id, string blockVaultGuid, string blockItemGuid, string blockItemRevisionGuid, string schSnippetVaultGuid, string schSnippetItemGuid, string schSnippetItemRevisionGuid)
		{
			this.id = id ?? string.Empty;
			this.blockVaultGuid = blockVaultGuid ?? string.Empty;
			this.blockItemGuid = blockItemGuid ?? string.Empty;
			this.blockItemRevisionGuid = blockItemRevisionGuid ?? string.Empty;
			this.schSnippetVaultGuid = schSnippetVaultGuid ?? string.Empty;
			this.schSnippetItemGuid = schSnippetItemGuid ?? string.Empty;
			this.schSnippetItemRevisionGuid = schSnippetItemRevisionGuid ?? string.Empty;
		}

		/// <summary>
		/// A dissolved block's objects are plain sheet objects again; the block is no longer saved.
		/// </summary>
		public bool IsDissolved { get; set; }

		public string GetId() => id;

		public string GetBlockVaultGuid() => blockVaultGuid;

		public string GetBlockItemGuid() => blockItemGuid;

		public string GetBlockItemRevisionGuid() => blockItemRevisionGuid;

		public string GetSchSnippetVaultGuid() => schSnippetVaultGuid;

		public string GetSchSnippetItemGuid() => schSnippetItemGuid;

		public string GetSchSnippetItemRevisionGuid() => schSnippetItemRevisionGuid;

		public List<ISchDataReuseBlockPartInfo> GetPartInfoList() => partInfoList;
	}
}
