namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// How far the import of a document has got.
	/// </summary>
	public enum ImportStatus
	{
		eNotRun,
		eCompleted
	}
}
