/*
 * Represents a schematic sheet document: its sheet defaults, repairs after import, and the
 * bookkeeping of unique ids for the objects it holds. When an IUniqueIdGenerator is set, id
 * generation, fixes, changes and removals go through it and a lazily built consistency strategy.
 * Without one, the base mechanism is used and, once import has completed outside no-GUI mode, an
 * info message is logged.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataSheet : SchDataDocument, ISchDataSheet, ISchDataDocument, ISchDataParametrizedGroup, ISchDataGraphicalObject,
	                            ISchDataContainer, ISchDataObject
	{
		public bool IsNewDocument => this.importStatus == ImportStatus.eNotRun;

		/// <summary>
		/// A free sheet with no owner, as a placeholder for a missing document holds.
		/// </summary>
		public SchDataSheet() : this(null, TObjectId.eSheet)
		{
		}

		public SchDataSheet(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// The object of the sheet, at any level, that has the unique id; null when none has.
		/// </summary>
		public ISchDataObject GetObjectByUniqueId(string uniqueId)
		{
			return FindByUniqueId(this, uniqueId);
		}

		/// <summary>
		/// Depth-first: each child is compared before its own children are searched, and a child's
		/// subtree is searched before later siblings, so the first match in that order is returned.
		/// </summary>
		private static ISchDataObject FindByUniqueId(ISchDataContainer container, string uniqueId)
		{
			for (int i = 0; i < container.Count(); i++)
			{
				ISchDataObject child = container.GetAt(i);
				if (child.GetUniqueId() == uniqueId)
					return child;
				if (child is ISchDataContainer childContainer && FindByUniqueId(childContainer, uniqueId) is ISchDataObject found)
					return found;
			}

			return null;
		}

		/// <summary>
		/// Replaces a hot spot grid size equal to either listed old default with the current
		/// default for the display unit. It then resets a sheet number space size outside 1 to 16
		/// to 12; for example, 0 or 17 becomes 12, while 1 and 16 are kept.
		/// </summary>
		public void FixPropertiesAfterImport()
		{
            int doc_hotSpotGridSize = GetHotSpotGridSize();
            int oldDefaultHotSpotGridSize = 1000000;
            int oldDefaultHotSpotGridSize_2 = 800000;

            if (doc_hotSpotGridSize == oldDefaultHotSpotGridSize || doc_hotSpotGridSize == oldDefaultHotSpotGridSize_2)
            {
                SetHotSpotGridSize(Consts.cDefaultElectricalGridSize_3[GetDisplayUnit().ToUnitSystem()]);
            }

            int sheetDocSheetNumberSpaceSize = GetSheetNumberSpaceSize();
            if (sheetDocSheetNumberSpaceSize < 1 || sheetDocSheetNumberSpaceSize > 16)
            {
                SetSheetNumberSpaceSize(12);
            }
		}

		public INetColorsCache GetNetColorsCache()
		{
			return netColorsCache;
		}

		public void SetNetColorsCache(INetColorsCache value)
		{
			netColorsCache = value;
		}

		public bool GetHasUnsavedUniqueIdsChanges()
		{
			return hasUnsavedUniqueIdsChanges;
		}

		public void SetHasUnsavedUniqueIdsChanges(bool value)
		{
			hasUnsavedUniqueIdsChanges = value;
		}

		/// <summary>
		/// Set while the sheet's file is read into it.
		/// </summary>
		public void SetIsLoading(bool value)
		{
			isLoading = value;
		}

		/// <summary>
		/// Walks the sheet with the iterator limited to eDepth1 and to component object ids, and
		/// sets the general field of each component found to zero.
		/// </summary>
		public void ResetPartsGeneralField()
		{
			SchDataIterator schDataIterator = new SchDataIterator(this);
			schDataIterator.SetDepth(TLookupDepth.eDepth1);
			schDataIterator.AddObjectIdFilter(SchDataConsts.ComponentObjectSet);
			foreach (ISchDataObject schDataObject in schDataIterator)
			{
				if (schDataObject is ISchDataComponent schDataComponent)
				{
					schDataComponent.SetGeneralField(0);
				}
			}
		}

		public List<ISchDataReuseBlockInfo> GetReuseBlockInfoList()
		{
			return reuseBlockInfoList;
		}

		/// <summary>
		/// Returns false and keeps the current generator when one is already set and the new one is
		/// either the same object or temporary; with no generator set, any generator is accepted.
		/// On success the cached consistency strategy is dropped, so the next fix builds one around
		/// the new generator.
		/// </summary>
		public bool TrySetUniqueIdGenerator(IUniqueIdGenerator newUniqueIdGenerator)
		{
			if (uniqueIdGenerator != null && (uniqueIdGenerator == newUniqueIdGenerator || newUniqueIdGenerator.IsTemporary))
			{
				return false;
			}

			uniqueIdGenerator = newUniqueIdGenerator;
			uniqueIdConsistencyStrategy = null;
			return true;
		}

		/// <summary>
		/// Under a generator, a sheet that already has a non-empty id keeps it: the change is
		/// logged as fatal and ignored.
		/// </summary>
		public override void SetUniqueId(string value)
		{
			if (IsManagedByDDM() && GetUniqueId().Length != 0)
			{
				Logger.Fatal(
					"Change of the SchDataSheet's UniqueID ignored (\"{0}\" -> \"{1}\").",
					GetUniqueId(),
					value);
				return;
			}

			UpdateUniqueId(value);
		}

		public void SetImportStatus(ImportStatus importStatus)
		{
			this.importStatus = importStatus;
		}

		/// <summary>
		/// The sheet settings follow base.SetDefault so they win over its values; custom size and
		/// margin come from per-unit tables and the sheet style from preferences.
		/// </summary>
		public override void SetDefault(TUnitSystem unit)
		{
			base.SetDefault(unit);
			SetDocumentBorderStyle(TSheetDocumentBorderStyle.eBorder);
			SetUseCustomSheet(false);
			SetCustomX(Consts.cDefaultCustomSizeX_Sheet[unit]);
			SetCustomY(Consts.cDefaultCustomSizeY_Sheet[unit]);
			SetCustomXZones(6);
			SetCustomYZones(4);
			SetCustomMarginWidth(Consts.cDefaultCustomMarginWidth[unit]);
			SetShowTemplateGraphics(false);
			SetTemplateFileName(string.Empty);
			SetBorderOn(true);
			SetReferenceZonesOn(true);
			SetTitleBlockOn(true);
			SetWorkspaceOrientation(TSheetOrientation.eHorizontal);
			SetSystemFont(1);
			SetSheetStyle(SchDataPreferences.Instance.GetDefaultSheetStyle());
			SetColor(SchDataColorPreferences.Instance.GetSheetBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetSheetArea());
		}

		public override string GenerateUniqueId()
		{
			if (uniqueIdGenerator != null)
			{
				return uniqueIdGenerator.GenerateUniqueId();
			}

			if (importStatus == ImportStatus.eCompleted && !SchDataPreferences.Instance.IsNoGUIMode())
			{
				Logger.Info("There is no IUniqueIdGenerator set on the SchDataSheet on which the GenerateUniqueId() was called - using the old mechanism.");
			}
			return base.GenerateUniqueId();
		}

		/// <summary>
		/// With a generator, the consistency strategy gets the first try, and the base fix runs
		/// only when it reports false. Without one, the base fix always runs.
		/// </summary>
		protected override void FixObjectUniqueIdIfRequired(ISchDataObject obj)
		{
			if (uniqueIdGenerator != null)
			{
				if (GetOrCreateUniqueIdConsistencyStrategy().FixUniqueId(obj))
				{
					return;
				}
			}
			else if (importStatus == ImportStatus.eCompleted && !SchDataPreferences.Instance.IsNoGUIMode())
			{
				Logger.Info("There is no IUniqueIdGenerator set on the SchDataSheet on which the FixObjectUniqueIdIfRequired() was called - using the old mechanism.");
			}
			base.FixObjectUniqueIdIfRequired(obj);
		}

		/// <summary>
		/// The old id is excluded before the new one is added. Without a generator, nothing is
		/// recorded here, and the base is not called.
		/// </summary>
		protected override void RecordObjectUniqueIdChange(ISchDataObject obj, string oldUniqueId)
		{
			if (uniqueIdGenerator != null)
			{
				uniqueIdGenerator.ExcludeUnmanagedUniqueId(oldUniqueId, obj);
				uniqueIdGenerator.AddUnmanagedUniqueId(obj.GetUniqueId(), obj);
				return;
			}
			if (importStatus == ImportStatus.eCompleted && !SchDataPreferences.Instance.IsNoGUIMode())
			{
				Logger.Info("There is no IUniqueIdGenerator set on the SchDataSheet on which the RecordObjectUniqueIdChange() was called - using the old mechanism.");
			}
		}

		/// <summary>
		/// The generator drops the id first, and the base removal runs in every case.
		/// </summary>
		protected override void RemoveObject(string uniqueId)
		{
			if (uniqueIdGenerator != null)
			{
				uniqueIdGenerator.ExcludeUniqueId(uniqueId);
			}
			else if (importStatus == ImportStatus.eCompleted && !SchDataPreferences.Instance.IsNoGUIMode())
			{
				Logger.Info("There is no IUniqueIdGenerator set on the SchDataSheet on which the RemoveObject() was called - using the old mechanism.");
			}
			base.RemoveObject(uniqueId);
		}

		private bool IsManagedByDDM()
		{
			return uniqueIdGenerator != null;
		}

		/// <summary>
		/// Built on first use and reused until TrySetUniqueIdGenerator clears it; the generator
		/// must also implement IUniqueIdGeneratorsProvider, or the cast throws
		/// InvalidCastException.
		/// </summary>
		private UniqueIdConsistencyStrategy GetOrCreateUniqueIdConsistencyStrategy()
		{
			if (uniqueIdConsistencyStrategy == null && uniqueIdGenerator != null)
			{
				uniqueIdConsistencyStrategy = new UniqueIdConsistencyStrategy((IUniqueIdGeneratorsProvider)uniqueIdGenerator);
			}
			return uniqueIdConsistencyStrategy;
		}

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private INetColorsCache netColorsCache;

		private bool hasUnsavedUniqueIdsChanges;

		private bool isLoading;

		private readonly List<ISchDataReuseBlockInfo> reuseBlockInfoList = new List<ISchDataReuseBlockInfo>();

		private IUniqueIdGenerator uniqueIdGenerator;

		private UniqueIdConsistencyStrategy uniqueIdConsistencyStrategy;

		private ImportStatus importStatus;
	}
}
