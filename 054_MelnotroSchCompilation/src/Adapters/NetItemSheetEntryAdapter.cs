/*
 * Specialises the net item adapter for an entry on a sheet symbol, taking its electrical type and
 * SheetEntry at construction. The owner sheet symbol, the linked port and the documents provider
 * are injected through setters after construction. Descriptor and sheet-symbol queries read the
 * owner symbol, and DM_LinkObject resolves the linked port on demand from the linked schematic's
 * document. The subnet index key is the id of the linked connection when the entry has one, and
 * otherwise the entry's own id.
 */
#region Usings

using System;

using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using RT_SchDataModel;

using RT_Workspace;
using Rt_Schematic;

#endregion

namespace Melnotro.Sch.Compilation.Adapters
{
	/// <summary>
	/// NetItemSheetEntryAdapter class
	/// </summary>
	public class NetItemSheetEntryAdapter : NetItemAdapter, ISheetEntry
	{
		/// <summary>
		/// Null until SetOwnerSheetSymbol is called; until then the parent sheet-symbol queries
		/// return null.
		/// </summary>
		private SheetSymbolAdapter ownerSheetSymbol;

		private NetItemPortAdapter linkedPort;

		/// <summary>
		/// When this id is not empty and no port has been set, DM_LinkObject looks the port up by
		/// it in the document for linkedSchematicId.
		/// </summary>
		private Layer2Id linkedPortId;

		private Layer2Id linkedSchematicId;

		private Func<Layer2Id, DocumentLogicalAdapter> documentsProvider;

		/// <summary>
		/// The constructor accepts only a SheetEntryInfo, so this cast matches the stored Info.
		/// </summary>
		public new SheetEntryInfo Info => base.Info as SheetEntryInfo;

		public TPinElectrical InputOutputType { get; }

		public SheetEntry SheetEntry { get; }

		public NetItemSheetEntryAdapter(Layer3Id id, HierarchyPath hierarchyPath, SheetEntryInfo info, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider, TPinElectrical inputOutputType, SheetEntry sheetEntry) : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
		{
			InputOutputType = inputOutputType;
			SheetEntry = sheetEntry;
		}

		internal override IDMObjectType ObjectType()
		{
			return IDMObjectType.eSheetEntry;
		}

		public void SetOwnerSheetSymbol(SheetSymbolAdapter ownerSheetSymbol)
		{
			this.ownerSheetSymbol = ownerSheetSymbol;
		}

		public void SetLinkedPort(NetItemPortAdapter linkedPort)
		{
			this.linkedPort = linkedPort;
		}

		public void SetLinkedPortId(Layer2Id linkedPortId)
		{
			this.linkedPortId = linkedPortId;
		}

		public void SetLinkedSchematicId(Layer2Id linkedSchematicId)
		{
			this.linkedSchematicId = linkedSchematicId;
		}

		public void SetDocumentsProvider(Func<Layer2Id, DocumentLogicalAdapter> documentsProvider)
		{
			this.documentsProvider = documentsProvider;
		}

		/// <summary>
		/// Entries that share a connection resolve to the same link id, so they get the same subnet
		/// index from the provider.
		/// </summary>
		public override Layer2Id GetObjectIdForNetIndex()
		{
			if (SheetEntry.HasConnection())
			{
				Layer2Id connectionId = SheetEntry.GetConnectionId();
				return OwnerDocument.Schematic.GetConnectionLink(connectionId).Id;
			}
			return SheetEntry.Id;
		}

		public override string DM_LongDescriptorString()
		{
			return ObjectsDescriptorsUtils.GetSheetEntryDescriptor(DM_IsInferredObject(), DM_ParentSheetSymbolName(), DM_Id(), DM_ElectricalString());
		}

		public override string DM_ShortDescriptorString()
		{
			// For example, owner symbol "U1" and id "CLK" give "U1-CLK"; with no owner symbol the
			// result is "-CLK".
			return DM_ParentSheetSymbolName() + "-" + DM_Id();
		}

		public override string DM_PrimaryCrossProbeString()
		{
			return DM_ParentSheetSymbolSheetName() + "-" + DM_Id();
		}

		public override TWorkspaceObjectId DM_ObjectKind()
		{
			return TWorkspaceObjectId.eUDM_SheetEntry;
		}

		public override ISchDataObject GetSourceObject()
		{
			return SheetEntry.SchData;
		}

		public override string DM_ParentID()
		{
			return SheetEntry.OwnerObject.GetSymbolSchematicFileNameRaw();
		}

		public override TPinElectrical DM_Electric()
		{
			return InputOutputType;
		}

		public override TPinElectrical DM_Electrical()
		{
			return InputOutputType;
		}

		public override string DM_ElectricalString()
		{
			return Consts.cElectricalStrings[InputOutputType];
		}

		public override ISheetSymbol DM_SheetSymbol()
		{
			return ownerSheetSymbol;
		}

		public override string DM_ParentSheetSymbolSheetName()
		{
			return ownerSheetSymbol?.DM_SheetSymbolFileName();
		}

		public override string DM_ParentSheetSymbolName()
		{
			return ownerSheetSymbol?.DM_PhysicalDesignator();
		}

		public override INetItem DM_LinkObject()
		{
			if (linkedPort == null && linkedPortId != Layer2Id.Empty)
			{
				// The lookup needs both the documents provider and the document; a null result is
				// not cached, so the lookup runs again on the next call.
				linkedPort = documentsProvider?.Invoke(linkedSchematicId)?.GetPort(linkedPortId);
			}
			return linkedPort;
		}

		public override bool DM_IsInferredFromHarness()
		{
			// Passes the SheetEntryInfo view of Info.
			return UDMUtils.IsInferredFromHarness(Info);
		}

		public override string DM_SheetName()
		{
			// The sheet name is the sheet entry's designator.
			return SheetEntry.Designator;
		}
	}
}
