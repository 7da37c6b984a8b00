/*
 * Base for engine objects paired one-to-one with a data-model object. The constructor either
 * creates that data object or adopts a given one and makes itself its owner, and container and
 * topmost-container lookups are read back through it. Import and export events reach the object
 * through HandleEvent, which dispatches to four overridable handlers, and ExportToParameters
 * serializes the data object to a single string.
 */
using System;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using NLog;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	public abstract class SchContainedObject : Melnotro.Sch.DataModel.EngineObjects.Interfaces.IContainedObject, IDataObjectEventsProcessor, IDataObjectOwner
	{
		protected abstract void Init();

		/// <summary>
		/// True when the constructor was handed an existing data object rather than creating one.
		/// </summary>
		protected bool CreatedByDataObject
		{
			get;
		}

		public SchDataObject DataObject
		{
			get;
			private set;
		}

		public SchContainer Container
		{
			get
			{
				return (SchContainer)DataObject.GetOwnerContainerOwner();
			}
		}

		/// <summary>
		/// GetState_ObjectId is called here before any derived constructor body runs, so an
		/// override sees derived fields uninitialized; the cast to SchBasicContainer throws for a
		/// subclass not derived from it.
		/// </summary>
		protected SchContainedObject(RT_SchDataModel.ISchDataObject dataObject)
		{
			CreatedByDataObject = (dataObject != null);
			if (dataObject == null)
			{
				dataObject = SchDataModel.Instance.CreateDataModelObject((SchBasicContainer)this, GetState_ObjectId());
			}
			else
			{
				dataObject.SetOwner((SchBasicContainer)this);
			}
			DataObject = (dataObject as SchDataObject);
		}

		protected void SetDataObject(SchDataObject dataObject)
		{
			DataObject = dataObject;
		}

		/// <summary>
		/// Only detaches from the container, if there is one; nothing else is torn down here.
		/// </summary>
		protected void DestroySchObject()
		{
			if (Container != null)
			{
				SCHInterfaces.IBasicContainer basicContainer;
				if ((basicContainer = (this as SCHInterfaces.IBasicContainer)) != null)
				{
					Container.RemoveContainedObject(basicContainer);
				}
			}
		}

		public virtual TObjectId GetState_ObjectId()
		{
			return TObjectId.eInvalid;
		}

		/// <summary>
		/// Any exception is logged and yields an empty string; the serializer is finalized whether
		/// the export succeeds or fails.
		/// </summary>
		public virtual string ExportToParameters()
		{
			try
			{
				ISchDataSerializer serializer = SchDataModel.Instance.GetSerializer(TSerializerType.eExport, string.Empty, 65280);
				try
				{
					serializer.StartStream("", "Parameters");
					SchDataModel.Instance.GetFileFormat(TFileFormatVersion.eFileFormatCurrent).ExportToFile(serializer, DataObject);
					serializer.EndStream();
					return serializer.ExportToSingleString();
				}
				finally
				{
					if (serializer != null)
					{
						serializer.DoFinalize();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("DataModel.EngineObjects.SchContainedObject");
				Logger.Error<Exception>(ex);
			}
			return string.Empty;
		}

		public void CreateHandle()
		{
			DataObject.CreateHandle();
		}

		public void DestroyHandle()
		{
			DataObject.DestroyHandle();
		}

		public bool HandleNeeded()
		{
			return DataObject.HandleNeeded();
		}

		public virtual void SetState_Default(TUnitSystem unit)
		{
			SetState_Default(unit, false, false);
		}

		/// <summary>
		/// indexAtDeletion is reset to -1 in both cases; the data object's defaults are applied
		/// only when byDataObject is false.
		/// </summary>
		public virtual void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
		{
			if (!byDataObject)
			{
				DataObject.SetDefault(unit);
			}
			indexAtDeletion = -1;
		}

		/// <summary>
		/// Runs the after-import handler directly, without an event.
		/// </summary>
		public void ApplyDataObject(TFileFormatVersion version)
		{
			HandleAfterImportEvent(version);
		}

		/// <summary>
		/// Only codes 1 to 4 reach the dispatcher: 1 before export, 2 after export, 3 before
		/// import, 4 after import. Other codes, or an event that is not an import/export event,
		/// return false.
		/// </summary>
		public bool HandleEvent(int code, ISchDataEvent schDataEvent)
		{
			return code >= 1 && code <= 4 && HandleImportExportEvent(code, schDataEvent);
		}

		public bool HandleImportExportEvent(int code, ISchDataEvent schDataEvent)
		{
			ISchDataImportExportEvent schDataImportExportEvent;
			if ((schDataImportExportEvent = (schDataEvent as ISchDataImportExportEvent)) != null)
			{
				switch (code)
				{
				case 1:
					HandleBeforeExportEvent(schDataImportExportEvent.GetVersion());
					break;
				case 2:
					HandleAfterExportEvent(schDataImportExportEvent.GetVersion());
					break;
				case 3:
					HandleBeforeImportEvent(schDataImportExportEvent.GetVersion());
					break;
				case 4:
					HandleAfterImportEvent(schDataImportExportEvent.GetVersion());
					break;
				default:
					return false;
				}
				return true;
			}
			return false;
		}

		public virtual void HandleAfterExportEvent(TFileFormatVersion version)
		{
		}

		public virtual void HandleAfterImportEvent(TFileFormatVersion fileFormatVersion)
		{
		}

		public virtual void HandleBeforeExportEvent(TFileFormatVersion fileFormatVersion)
		{
		}

		public virtual void HandleBeforeImportEvent(TFileFormatVersion fileFormatVersion)
		{
		}

		public RT_SchDataModel.ISchDataObject GetDataObject()
		{
			return DataObject;
		}

		public virtual int GetIndexAtDeletion()
		{
			return indexAtDeletion;
		}

		public virtual void SetIndexAtDeletion(int value)
		{
			indexAtDeletion = value;
		}

		public SchBasicContainer TopMostContainer()
		{
			return (SchBasicContainer)DataObject.GetTopMostContainerOwner();
		}

		public bool IsInContainer()
		{
			return DataObject.GetInContainer();
		}

		/// <summary>
		/// -1 means no index is recorded; SetState_Default restores it.
		/// </summary>
		private int indexAtDeletion = -1;

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
	}
}
