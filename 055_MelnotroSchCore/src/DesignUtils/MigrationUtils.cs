/*
 * Adjusts a sheet's objects after the model has been read. For each harness connector and sheet
 * symbol, it recomputes its entries' locations from the owner's location, size and each entry's
 * distance along a side. A component that has neither a design item id nor a database table name
 * gets its library reference copied into the design item id. PostReadModelMigration walks the
 * sheet's objects once and hands each one to one of three private helpers by type, leaving other
 * kinds of objects unchanged.
 */
using System;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Core.DesignUtils
{
	/// <summary>
	/// Utility class for migration.
	/// </summary>
	public static class MigrationUtils
	{
		#region Public methods

		public static void PostReadModelMigration(ISchDataSheet sheetData)
		{
			// Re-position the harness/sheet entries insided a harness/sheet symbol based on their current relative positions. 
			if (sheetData.GetUniqueId() == null)
			{
				throw new ArgumentException("Sheet without a valid UniqueId.");
			}

			foreach (ISchDataObject objData in Layer1Utils.GetObjects<ISchDataObject>(sheetData.Count(), sheetData.GetAt))
			{
				// Type patterns are tried in order, so an object that matches more than one
				// interface is handled only by the first matching case.
				switch (objData)
				{
					case ISchDataHarnessConnector harnessConnectorData:
					{
						CorrectHarnessEntriesLocations(harnessConnectorData);
						break;
					}

					case ISchDataSheetSymbol sheetSymbolData:
					{
						CorrectSheetEntriesLocations(sheetSymbolData);
						break;
					}

					case ISchDataComponent componentData:
					{
						ProcessComponent(componentData);
						break;
					}
				}
			}
		}

		#endregion Public methods

		#region Private methods

		private static void CorrectHarnessEntriesLocations(ISchDataHarnessConnector harnessConnectorData)
		{
			TLocation symbolLocation = harnessConnectorData.GetLocation();
			int symbolXSize = harnessConnectorData.GetXSize();
			int symbolYSize = harnessConnectorData.GetYSize();

			foreach (ISchDataHarnessEntry entryData in Layer1Utils.GetObjects<ISchDataHarnessEntry>(harnessConnectorData.Count(), harnessConnectorData.GetAt))
			{
				TLocation entryLocation = new TLocation();
				// The side comes from the connector, not the entry, so every entry of one
				// connector is placed along the same edge. For example, a connector at (100, 500)
				// with X size 40 and side Left, holding an entry at distance 20, puts that entry
				// at (140, 480).
				switch (harnessConnectorData.GetSide())
				{
					case TLeftRightSide.RT_sdLeftRight_Left:
					{
						entryLocation.X = symbolLocation.X + symbolXSize;
						entryLocation.Y = symbolLocation.Y - entryData.GetDistanceFromTop();
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Right:
					{
						entryLocation.X = symbolLocation.X;
						entryLocation.Y = symbolLocation.Y - entryData.GetDistanceFromTop();
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Top:
					{
						entryLocation.X = symbolLocation.X + entryData.GetDistanceFromTop();
						entryLocation.Y = symbolLocation.Y - symbolYSize;
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Bottom:
					{
						entryLocation.X = symbolLocation.X + entryData.GetDistanceFromTop();
						entryLocation.Y = symbolLocation.Y;
						break;
					}
					default:
					{
						// A side value outside the four cases aborts the whole migration, and
						// entries already handled keep their new locations.
						throw new ArgumentOutOfRangeException($"Unhandled value for harness entry side: {harnessConnectorData.GetSide()}");
					}
				}
				entryData.SetLocation(entryLocation);
			}
		}

		private static void CorrectSheetEntriesLocations(ISchDataSheetSymbol sheetSymbolData)
		{
			TLocation symbolLocation = sheetSymbolData.GetLocation();
			int symbolXSize = sheetSymbolData.GetXSize();
			int symbolYSize = sheetSymbolData.GetYSize();

			foreach (ISchDataSheetEntry entryData in Layer1Utils.GetObjects<ISchDataSheetEntry>(sheetSymbolData.Count(), sheetSymbolData.GetAt))
			{
				TLocation entryLocation = new TLocation();
				// Each sheet entry's own side picks the edge, and Left lands on the symbol's X.
				// For example, a symbol at (100, 500) with X size 40 and an entry on the Right
				// side at distance 20 gives (140, 480).
				switch (entryData.GetSide())
				{
					case TLeftRightSide.RT_sdLeftRight_Left:
					{
						entryLocation.X = symbolLocation.X;
						entryLocation.Y = symbolLocation.Y - entryData.GetDistanceFromTop();
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Right:
					{
						entryLocation.X = symbolLocation.X + symbolXSize;
						entryLocation.Y = symbolLocation.Y - entryData.GetDistanceFromTop();
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Top:
					{
						entryLocation.X = symbolLocation.X + entryData.GetDistanceFromTop();
						entryLocation.Y = symbolLocation.Y;
						break;
					}
					case TLeftRightSide.RT_sdLeftRight_Bottom:
					{
						entryLocation.X = symbolLocation.X + entryData.GetDistanceFromTop();
						entryLocation.Y = symbolLocation.Y - symbolYSize;
						break;
					}
					default:
					{
						throw new ArgumentOutOfRangeException($"Unhandled value for sheet entry side: {entryData.GetSide()}");
					}
				}
				// The location is recomputed outright, so any stored entry location is replaced.
				entryData.SetLocation(entryLocation);
			}
		}

		private static void ProcessComponent(ISchDataComponent componentData)
		{
			// A component changes only when both values are empty; if either one is set, the
			// existing design item id is kept.
			if (string.IsNullOrEmpty(componentData.GetDesignItemId())
				&& string.IsNullOrEmpty(componentData.GetDatabaseTableName()))
			{
				// NOTE: Replicate the 'sdcdtUseLibref' migration of the non-ObjectAPI DXP read.
				componentData.SetDesignItemId(componentData.GetLibReference());
			}
		}

		#endregion Private methods
	}
}
