using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// Template graphic of a sheet: the objects it holds come from the template file it names.
	/// The source signal list is a template too, told apart by its file name.
	/// </summary>
	public class SchTemplate : SchGraphicalObject, ITemplate
	{
		protected SchTemplate(SchDataTemplate dataObject) : base(dataObject)
		{
		}

		public new SchDataTemplate DataObject => (SchDataTemplate)GetDataObject();

		public static SchTemplate Create(SchDataTemplate dataObject)
		{
			SchTemplate schTemplate = new SchTemplate(dataObject);
			schTemplate.Init();
			return schTemplate;
		}

		protected override SchBasicContainer CreateInstance(object dataObject)
		{
			return Create(dataObject as SchDataTemplate);
		}

		public override TObjectId GetState_ObjectId()
		{
			return TObjectId.eTemplate;
		}

		protected override bool SetFromParameters(Dictionary<string, string> parameters)
		{
			return base.SetFromParameters(parameters) | ParameterUtils.Process(parameters, "FileName", SetState_FileName);
		}

		public string GetState_FileName()
		{
			return DataObject.GetFileName() ?? string.Empty;
		}

		public void SetState_FileName(string value)
		{
			DataObject.SetFileName(value ?? string.Empty);
		}

		public override string GetState_IdentifierString()
		{
			return GetState_FileName();
		}
	}
}
