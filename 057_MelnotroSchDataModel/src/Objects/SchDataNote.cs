/*
 * Adds an author string and a collapsed flag to the text frame, copying both after the base fields
 * when the target is also a note.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A note: a text frame that can be collapsed to its corner.
	/// </summary>
	public class SchDataNote : SchDataTextFrame
	{
		public SchDataNote(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public string GetAuthor() => author;

		public void SetAuthor(string value) => author = value;

		public bool GetCollapsed() => collapsed;

		public void SetCollapsed(bool value) => collapsed = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataNote target)
			{
				target.author = author;
				target.collapsed = collapsed;
			}
		}

		/// <summary>
		/// collapsed starts false and author starts empty until they are set.
		/// </summary>
		private bool collapsed;

		private string author = string.Empty;
	}
}
