/*
 * Describes a rectangular entry container tied to an RTF file, with a collapsed flag and a
 * separate comment parameter. The comment is created with the object and is reported as one of its
 * field objects, after those of the base. CopyFieldsTo and SetDefault handle the file name and
 * collapsed flag on top of the base's work.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRTFLink : SchDataRectangularEntryContainer, ISchDataRTFLink, ISchDataRectangularEntryContainer,
	                              ISchDataRectangularGroup, ISchDataParametrizedGroup, ISchDataGraphicalObject, ISchDataContainer,
	                              ISchDataObject
	{
		public SchDataRTFLink(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
			// The comment parameter is made with no owner and the parameter object id, so
			// GetFieldObjects has an object to yield from construction on.
			comment = new SchDataParameter(null, TObjectId.eParameter);
		}

		public bool GetCollapsed()
		{
			return collapsed;
		}

		public ISchDataParameter GetComment()
		{
			return comment;
		}

		public string GetRTFFileName()
		{
			return rtfFileName;
		}

		public void SetCollapsed(bool argValue)
		{
			collapsed = argValue;
		}

		public void SetComment(ISchDataParameter argValue)
		{
			comment = argValue;
		}

		public void SetRTFFileName(string argValue)
		{
			rtfFileName = argValue;
		}

		public override IEnumerable<ISchDataObject> GetFieldObjects()
		{
			foreach (ISchDataObject schDataObject in base.GetFieldObjects())
			{
				yield return schDataObject;
			}

			yield return comment;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataRTFLink schDataRTFLink)
			{
				return;
			}

			schDataRTFLink.SetRTFFileName(rtfFileName);
			schDataRTFLink.SetCollapsed(collapsed);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			rtfFileName = string.Empty;
			collapsed = false;
			// Text and sheet area colors replace the border and fill colors that the entry
			// container base sets by default.
			SetColor(SchDataColorPreferences.Instance.GetText());
			SetAreaColor(SchDataColorPreferences.Instance.GetSheetArea());
		}

		private bool collapsed;

		private ISchDataParameter comment;

		private string rtfFileName;
	}
}
