using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.Migration
{
	/// <summary>
	/// One step that brings a loaded sheet up to a model minor version.
	/// </summary>
	public interface IMigration
	{
		int ExpectedModelMinorVersion { get; }

		void Process(SchDataSheet sheet);
	}
}
