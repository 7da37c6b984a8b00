namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A component with more than one part, taken over from the component read from a file.
	/// </summary>
	public class SchDataMultiComponent : SchDataComponent
	{
		public SchDataMultiComponent(SchDataComponent source) : base(source)
		{
		}
	}
}
