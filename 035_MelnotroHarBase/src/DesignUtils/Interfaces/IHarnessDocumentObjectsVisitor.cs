namespace Melnotro.Har.Base.DesignUtils.Interfaces
{
	/// <summary>
	/// A visitor of a harness document's placeable objects; each document kind's visitor adds its
	/// Visit methods.
	/// </summary>
	public interface IHarnessDocumentObjectsVisitor
	{
	}
}
