/*
 * Core object that records a harness file name and sets the given schematic as its owner when
 * constructed.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.DesignExtensions
{
	public class HarnessDefinitionInfo : CoreObject
	{
		private readonly string fileName;

		public HarnessDefinitionInfo(Layer2Id id, string fileName, SchematicData schematic) : base(id)
		{
			this.fileName = fileName;
			SetOwner(schematic);
		}

		public string GetFileName()
		{
			return fileName;
		}
	}
}
