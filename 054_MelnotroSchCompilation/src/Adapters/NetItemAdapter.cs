/*
 * Wraps one schematic net item, given by its hierarchy path and BaseObjectInfo, as an IDDMNetItem
 * for the compiled design model, and answers most queries with fixed defaults that subclasses
 * override. The text id, the owner document and the subnet index come from delegates passed to the
 * constructor or a setter, so their results depend on what the caller wires in. Owner nets are
 * attached afterwards through SetOwnerNet, which sorts each one into a logical or a physical slot.
 * Net number, sheet index and signal type read the logical net, while bus and rule-scope queries
 * forward to the physical net. The text id and the inferred flag are computed on first use and
 * then cached.
 */
#region Usings

using System;

using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using Rt_Util;

using RT_Workspace;
using Rt_Schematic;

#endregion

namespace Melnotro.Sch.Compilation.Adapters
{
	/// <summary>
	/// NetItemAdapter class
	/// </summary>
	public abstract class NetItemAdapter : BaseAdapter, IDDMNetItem
	{
		/// <summary>
		/// Builds the text id from Info; DM_Id calls it only while TextId is null.
		/// </summary>
		protected readonly Func<BaseObjectInfo, string> IdProvider;

		/// <summary>
		/// Maps the schematic id taken from Info, plus the hierarchy path, to a document;
		/// OwnerDocument invokes it on every read and keeps no result.
		/// </summary>
		private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;

		/// <summary>
		/// Cache for DM_IsInferredObject; null until the first call.
		/// </summary>
		private bool? isInferred;

		/// <summary>
		/// Optional; while it is null, DM_NetIndex_SubNet falls back to the base implementation.
		/// </summary>
		private Func<Layer2Id, int> netsIndicesProvider;

		/// <inheritdoc />
		public string TextId { get; set; }

		/// <inheritdoc />
		public HierarchyPath HierarchyPath { get; }

		/// <inheritdoc />
		public BaseObjectInfo Info { get; }

		/// <summary>
		/// Holds a net whose owner document is a DocumentAdapter; it stays null until SetOwnerNet
		/// receives such a net.
		/// </summary>
		protected NetAdapter OwnerNetLogical { get; private set; }

		protected NetAdapter OwnerNetPhysical { get; private set; }

		public DocumentAdapter OwnerDocument => ownerDocumentProvider.Invoke(Info.Value.GetSchematicId(), HierarchyPath);

		protected NetItemAdapter(Layer3Id id, HierarchyPath hierarchyPath, BaseObjectInfo info, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider) : base(id)
		{
			HierarchyPath = hierarchyPath;
			Info = info;
			IdProvider = idProvider;
			this.ownerDocumentProvider = ownerDocumentProvider;
		}

		/// <summary>
		/// Copies every field from the source, including the cached text id and inferred flag, so
		/// the copy starts with the same caches, owner nets and providers as the source.
		/// </summary>
		protected NetItemAdapter(Layer3Id id, NetItemAdapter netItem) : base(id, netItem)
		{
			TextId = netItem.TextId;
			HierarchyPath = netItem.HierarchyPath;
			Info = netItem.Info;
			IdProvider = netItem.IdProvider;
			OwnerNetLogical = netItem.OwnerNetLogical;
			OwnerNetPhysical = netItem.OwnerNetPhysical;
			ownerDocumentProvider = netItem.ownerDocumentProvider;
			isInferred = netItem.isInferred;
			netsIndicesProvider = netItem.netsIndicesProvider;
		}

		/// <summary>
		/// Compares key by key and returns the first nonzero result, so each later key only breaks
		/// ties: base comparison, then alphanumeric DM_Id, then owner documents, then locations,
		/// and last the schematic handle. The result is zero only when all five keys agree.
		/// </summary>
		public static int Compare(NetItemAdapter netItem1, NetItemAdapter netItem2)
		{
			int compareResult = BaseAdapter.Compare(netItem1, netItem2);
			if (compareResult != 0)
			{
				return compareResult;
			}
			compareResult = AlphaNumericComparatorFast.Instance.Compare(netItem1.DM_Id(), netItem2.DM_Id());
			if (compareResult != 0)
			{
				return compareResult;
			}
			compareResult = CompareOwnerDocuments(netItem1, netItem2);
			if (compareResult != 0)
			{
				return compareResult;
			}
			compareResult = CompareLocations(netItem1, netItem2);
			if (compareResult != 0)
			{
				return compareResult;
			}
			return AlphaNumericComparatorFast.Instance.Compare(netItem1.DM_SchHandle(), netItem2.DM_SchHandle());
		}

		protected Func<Layer2Id, HierarchyPath, DocumentAdapter> GetOwnerDocumentProvider()
		{
			return ownerDocumentProvider;
		}

		public void SetOwnerNet(NetAdapter ownerNet)
		{
			// Nets owned by a DocumentAdapter fill the logical slot; a net with any other owner
			// fills the physical slot. A second net of the same kind replaces the first.
			if (ownerNet.DM_OwnerDocument() is DocumentAdapter)
			{
				OwnerNetLogical = ownerNet;
			}
			else
			{
				OwnerNetPhysical = ownerNet;
			}
		}

		/// <summary>
		/// The key passed to netsIndicesProvider; subclasses override it to name the object whose
		/// subnet index applies.
		/// </summary>
		public virtual Layer2Id GetObjectIdForNetIndex()
		{
			return Layer2Id.Empty;
		}

		public void SetNetsIndicesProvider(Func<Layer2Id, int> netsIndicesProvider)
		{
			this.netsIndicesProvider = netsIndicesProvider;
		}

		/// <summary>
		/// The text after the first colon of the id, trimmed, takes priority: "CLK : Diff" gives
		/// "Diff", and "CLK:" gives an empty string without consulting the net. Only an id with no
		/// colon falls back to the logical net's signal type, and then to an empty string.
		/// </summary>
		public string GetSignalType()
		{
			string textId = DM_Id() ?? string.Empty;
			int idx = textId.IndexOf(':');
			if (idx != -1)
			{
				return textId.Substring(idx + 1).Trim();
			}
			if (OwnerNetLogical != null && OwnerNetLogical.SignalType.Length != 0)
			{
				return OwnerNetLogical.SignalType;
			}
			return string.Empty;
		}

		public override bool DM_IsInferredObject()
		{
			if (!isInferred.HasValue)
			{
				// Only an ObjectInfo can count as inferred; any other Info caches false.
				isInferred = Info is ObjectInfo info && UDMUtils.IsInferredObject(info);
			}
			return isInferred.Value;
		}

		public override string DM_LongDescriptorString()
		{
			return ObjectsDescriptorsUtils.GetNetItemDescriptor(DM_Id(), DM_IsInferredObject(), DM_ObjectKindString());
		}

		public override string DM_ShortDescriptorString()
		{
			return DM_Id();
		}

		public override string DM_PrimaryCrossProbeString()
		{
			return DM_Id();
		}

		public override IDocument DM_OwnerDocument()
		{
			return OwnerDocument;
		}

		public override int DM_NetIndex_Flat()
		{
			return 0;
		}

		public override int DM_NetIndex_Sheet()
		{
			return OwnerNetLogical?.DM_NetIndex_Sheet() ?? 0;
		}

		public override int DM_NetIndex_SubNet()
		{
			// The provider is keyed by GetObjectIdForNetIndex, which in this class is
			// Layer2Id.Empty.
			if (netsIndicesProvider != null)
			{
				return netsIndicesProvider(GetObjectIdForNetIndex());
			}
			return base.DM_NetIndex_SubNet();
		}

		/// <summary>
		/// A physical owner net supplies the rule scope; without one the base scope is used.
		/// </summary>
		public override string GetRuleScope()
		{
			if (OwnerNetPhysical != null)
			{
				return OwnerNetPhysical.GetRuleScope();
			}
			return base.GetRuleScope();
		}

		public INet DM_OwnerNetLogical()
		{
			return OwnerNetLogical;
		}

		public virtual INet DM_OwnerNetPhysical()
		{
			return OwnerNetPhysical;
		}

		public virtual string DM_ParentID()
		{
			return OwnerDocument.Schematic.GetFileName();
		}

		public virtual TPinElectrical DM_Electric()
		{
			return TPinElectrical.eElectricPassive;
		}

		public virtual string DM_Id()
		{
			// Calls IdProvider and stores its result; if the provider returns null, it is called
			// again on the next read. Assigning TextId directly bypasses the provider.
			return TextId ?? (TextId = IdProvider(Info));
		}

		public virtual string DM_NetName()
		{
			return Info.LocalSignal.FullNameInfo.Name;
		}

		public virtual string DM_FlattenedNetName()
		{
			// An invalid global signal yields null rather than a name.
			if (Info.GlobalSignal.GetSignalType() == SignalType.INVALID)
			{
				return null;
			}
			return Info.GlobalSignal.FullNameInfo.FullName;
		}

		public virtual string DM_PrintableNetName(out bool shouldBeUsed)
		{
			shouldBeUsed = false;
			return string.Empty;
		}

		public string DM_NetNumber()
		{
			if (OwnerNetLogical != null)
			{
				return OwnerNetLogical.Index.ToString();
			}
			// Returns "?" while no logical net is attached.
			return '?'.ToString();
		}

		public virtual TPinElectrical DM_Electrical()
		{
			return TPinElectrical.eElectricPassive;
		}

		public virtual string DM_ElectricalString()
		{
			return Consts.cElectricalStrings[TPinElectrical.eElectricPassive];
		}

		public string DM_SignalType()
		{
			return UDMUtils.GetValueToReturn(GetSignalType());
		}

		/// <summary>
		/// Each bus query forwards to the physical net; with none attached they return null, -1,
		/// eBus_Unknown, a width of 1, or false.
		/// </summary>
		public string DM_BusRange1()
		{
			return OwnerNetPhysical?.DM_BusRange1();
		}

		public string DM_BusRange2()
		{
			return OwnerNetPhysical?.DM_BusRange2();
		}

		public int DM_BusRangeValue1()
		{
			return OwnerNetPhysical?.DM_BusRangeValue1() ?? (-1);
		}

		public int DM_BusRangeValue2()
		{
			return OwnerNetPhysical?.DM_BusRangeValue2() ?? (-1);
		}

		public TBusKind DM_BusKind()
		{
			return OwnerNetPhysical?.DM_BusKind() ?? TBusKind.eBus_Unknown;
		}

		public int DM_BusIndex()
		{
			return OwnerNetPhysical?.DM_BusIndex() ?? (-1);
		}

		public int DM_BusWidth()
		{
			return OwnerNetPhysical?.DM_BusWidth() ?? 1;
		}

		public virtual string DM_BusPrefix()
		{
			return null;
		}

		public bool DM_IsAutoGenerated()
		{
			return false;
		}

		public bool DM_IsBusMember()
		{
			return OwnerNetPhysical?.DM_IsBusMember() ?? false;
		}

		public bool DM_IsBusElement()
		{
			return OwnerNetPhysical?.DM_IsBusElement() ?? false;
		}

		public bool DM_IsBusSection()
		{
			return OwnerNetPhysical?.DM_IsBusSection() ?? false;
		}

		public bool DM_RangeDefinedByValue()
		{
			return OwnerNetPhysical?.DM_RangeDefinedByValue() ?? false;
		}

		public virtual IPart DM_Part()
		{
			return null;
		}

		public virtual int DM_PartID()
		{
			return 0;
		}

		public virtual byte DM_DisplayMode()
		{
			return 0;
		}

		public virtual string DM_PinName()
		{
			return null;
		}

		public virtual string DM_PinNumber()
		{
			return null;
		}

		public virtual string DM_FullPinName()
		{
			return null;
		}

		public virtual bool DM_IsHidden()
		{
			return false;
		}

		public virtual string DM_LogicalPartDesignator()
		{
			return null;
		}

		public virtual string DM_FullLogicalPartDesignator()
		{
			return null;
		}

		public virtual string DM_PhysicalPartDesignator()
		{
			return null;
		}

		public virtual string DM_FullPhysicalPartDesignator()
		{
			return null;
		}

		public virtual string DM_PartUniqueId()
		{
			return null;
		}

		public virtual string DM_ComponentUniqueId()
		{
			return null;
		}

		public virtual string DM_PartType()
		{
			return null;
		}

		public virtual string DM_Footprint()
		{
			return null;
		}

		public virtual string DM_PinNameNoPartId()
		{
			return null;
		}

		/// <summary>
		/// String concatenation treats null as empty, so with the base DM_PartUniqueId and an id of
		/// "A1" the result is "-A1".
		/// </summary>
		public string DM_FullUniqueId()
		{
			return DM_PartUniqueId() + "-" + DM_Id();
		}

		public virtual string DM_PartSwapId()
		{
			return null;
		}

		public virtual string DM_PinSwapId()
		{
			return null;
		}

		public virtual ISheetSymbol DM_SheetSymbol()
		{
			return null;
		}

		public virtual string DM_ParentSheetSymbolSheetName()
		{
			return null;
		}

		public virtual string DM_ParentSheetSymbolName()
		{
			return null;
		}

		public virtual INetItem DM_LinkObject()
		{
			return null;
		}

		public virtual bool DM_IsInferredFromHarness()
		{
			return false;
		}

		public virtual string DM_PairSwapId()
		{
			return null;
		}

		public virtual string DM_PartPinSwapId()
		{
			return null;
		}

		public virtual int DM_OwnerPartID()
		{
			return -1;
		}

		public virtual string DM_PortName()
		{
			return null;
		}

		public virtual string DM_NetLabelText()
		{
			return null;
		}

		public virtual string DM_SheetName()
		{
			return null;
		}

		public string DM_PowerText()
		{
			return null;
		}

		public virtual string DM_CrossSheetText()
		{
			return null;
		}

		public virtual int DM_PinPackageLength()
		{
			return 0;
		}

		public string DM_UniqueIdName()
		{
			// Null when GetSourceObject returns null.
			return GetSourceObject()?.GetUniqueId();
		}

		public virtual double DM_PinPropagationDelay()
		{
			return 0.0;
		}

		public virtual bool DM_MatchesPadName(string padName)
		{
			return false;
		}
	}
}
