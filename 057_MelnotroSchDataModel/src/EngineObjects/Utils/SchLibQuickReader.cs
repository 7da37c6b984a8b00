/*
 * Loads a single schematic component from a library file on disk or through the integrated library
 * system. LoadComponentFromLibrary caches the library locally and picks a serializer by the cached
 * file's kind. The two Create methods build on it and apply post-load fix-ups.
 * CreateAndLoadComponent also resolves the library from an identifier, applies placement
 * parameters and records where the component came from.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using RT_IntegratedLibrary;
using RT_Library;
using RT_LibraryInterface;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class SchLibQuickReader
	{
		public static ISchComponent LoadComponentFromLibrary(string libReference, string libraryPath)
		{
			// A missing library file gives null rather than an error.
			if (!SchDataModel.Instance.Helper.VFS_FileExists(libraryPath))
			{
				return null;
			}
			string cachedFilename = string.Empty;
			// Fills cachedFilename with the path of a locally cached copy of the library, and
			// loading then reads that copy.
			SchDataModel.Instance.Helper.FileCache_CacheDDBLibraryDocumentModel(libraryPath, libReference, ref cachedFilename);
			// Older SchLib files use the classic V5 serializer and SchLibV6 files the binary index
			// V6 serializer; any other file kind gives null.
			switch (FileFormatUtils.GetFileKindFromFileName(cachedFilename))
			{
			case TFileKind.eSchLib:
				return SaveLoadUtilsBase.LoadComponent(cachedFilename, libReference, TSerializerType.eClassicObjectSerializer, TFileFormatVersion.eV5);
			case TFileKind.eSchLibV6:
				return SaveLoadUtilsBase.LoadComponent(cachedFilename, libReference, TSerializerType.eBinaryIndexSerializer, TFileFormatVersion.eV6);
			default:
				return null;
			}
		}

		public static ISchComponent CreateAndLoadComponentFromLibrary(string libReference, string libraryPath)
		{
			ISchComponent schComponent = LoadComponentFromLibrary(libReference, libraryPath);
			if (schComponent == null)
			{
				return null;
			}
			// Converts older library data before the comment and configurator fix-ups are applied.
			schComponent.ConvertLibraryData_OldToNew();
			schComponent.SetCommentToLibRefIfNecessary();
			schComponent.AddConfiguratorNameIfNecessary();
			return schComponent;
		}

		public static ISchComponent CreateAndLoadComponent(TLibIdentifierKind libIdentifierKind, string libIdentifier, string designItemID, string designItemHRID = "")
		{
			IIntegratedLibraryManager libraryManager = EDP.Utils.LoadIntegratedLibraryManager();
			ILibraryInterface libraryInterface = EDP.Utils.GetLibraryInterface();
			// Returns null if either the library manager or the library interface is unavailable.
			if (libraryManager == null || libraryInterface == null)
			{
				return null;
			}
			if (!libraryInterface.FindComponentSymbol(libIdentifierKind, libIdentifier, designItemID, out var fullLibPath, out var libRef))
			{
				return null;
			}
			// Refreshes the cached copy of the resolved library before it is read.
			libraryManager.UpdateCachedFileIfNecessary(fullLibPath);
			ISchComponent schComponent = LoadComponentFromLibrary(libRef, fullLibPath);
			if (schComponent == null)
			{
				return null;
			}
			string componentPlacementParameters = libraryInterface.GetComponentPlacementParameters(libIdentifierKind, libIdentifier, designItemID);
			// Placement parameters are applied before the source library fields below are set.
			SetComponentFromPlacementParameters(schComponent, componentPlacementParameters);
			// When no library information is found, the resolved file path is recorded and the
			// table name is left empty.
			if (!libraryInterface.FindLibraryInformation(libIdentifierKind, libIdentifier, designItemID, out var libraryPath, out var tableName))
			{
				libraryPath = fullLibPath;
				tableName = string.Empty;
			}
			schComponent.SetState_SourceLibraryName(PathHelper.GetFileName(libraryPath));
			schComponent.SetState_DatabaseTableName(tableName);
			schComponent.SetState_UseLibraryName(true);
			// Database table naming is switched on only when a table name was found.
			schComponent.SetState_UseDBTableName(!string.IsNullOrEmpty(tableName));
			// The human-readable id is stored when given; otherwise the design item id is stored.
			schComponent.SetState_DesignItemId(string.IsNullOrEmpty(designItemHRID) ? designItemID : designItemHRID);
			schComponent.SetCommentToLibRefIfNecessary();
			schComponent.AddConfiguratorNameIfNecessary();
			return schComponent;
		}

		private static void SetComponentFromPlacementParameters(ISchComponent component, string? placementParams)
		{
			// Placement parameters are parsed with ParseParametersStateString, so both the key and
			// the "true" check ignore case. Only an explicit true switches to design-library
			// placement, and everything else is applied as database parameters.
			if (ParameterUtils.ParseParametersStateString(placementParams).TryGetValue("PlacingFromDesignLibrary", out var value) && System.StringComparer.OrdinalIgnoreCase.Equals("true", value))
			{
				component.PrepareForPlacingFromDesignLibrary(placementParams);
			}
			else
			{
				component.SetState_FromDatabaseParameters(placementParams);
			}
		}
	}
}
