namespace Melnotro.Sch.DataModel.EngineObjects.Interfaces
{
	/// <summary>
	/// A list of strings an engine object hands out.
	/// </summary>
	public interface IStringList
	{
		int Count();

		string DelimitedText();
	}
}
