/*
 * Reads the lines of a project file held in memory and turns its sections into option objects:
 * project flags, document and device sheet entries, library update records, variants, ERC levels,
 * the ERC connection matrix, net colours and unique id mappings. Create stores the two path
 * delegates and runs Parse, which trims each key=value line in place and records the last value of
 * every key, from any section, in a case-insensitive map. Flat settings are read from that map.
 * Each Collect/Get method rescans FileLines itself, either tracking the current section from '['
 * headers or matching fixed line patterns by position. GetProjectOptions calls most collectors and
 * merges in global settings and feature switches resolved through IoCProvider.
 */
using System.Security;

namespace Melnotro.Sch.Data.Project.Project
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using NLog;
	using Melnotro;
	using Melnotro.Sch.Base.Utils;
	using Melnotro.Sch.Base.Settings;
	using RT_Library;
	using RT_Workspace;
	using RT_ProductFeatureInterfaces;
	using RT_ClientServerInterface;

	public class PrjPcbContent
	{
		/// <summary>
		/// Section kinds that the header-driven scans care about. eUnknown stands for every other
		/// header, so lines under such headers are ignored by those scans.
		/// </summary>
		private enum ProjectFileState
		{
			eDocument,
			eDeviceSheetFolder,
			eDeviceSheet,
			eLibraryUpdateOptions,
			eUnknown
		}

		/// <summary>
		/// Keys and delimiters of the numbered [NetInfos] and [UniqueIdsMappings] records. A record
		/// value has the form "NetName=GND|NetColor=$0000FF00": two key=value parameters joined by
		/// '|'.
		/// </summary>
		private const string c_NetInfosSectionRecordKey = "Net";
		private const string c_UniqueIdsMappingsSectionRecordKey = "Mapping";
		private const char c_SectionRecordParameterDelimiter = '|';
		private const char c_SectionRecordParameterKeyValueDelimiter = '=';
		private const int c_ExpectedSectionRecordParameterKeysCount = 2;
		private const string c_NetInfoSectionRecordNetNameParameterKey = "NetName";
		private const string c_NetInfoSectionRecordNetColorParameterKey = "NetColor";
		private const char c_NetInfoSectionRecordNetColorHexaDecimalPrefix = '$';

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// fullDocumentPath is applied to DocumentPath values and to device sheet folder paths that
		/// don't exist as given. managedSheetsPath supplies the single managed sheet folder. Both
		/// are set only by Create.
		/// </summary>
		private Func<string, string> fullDocumentPath;
		private Func<string> managedSheetsPath;

		/// <summary>
		/// The caller's array, rewritten by Parse into trimmed key=value form. Every collector
		/// indexes into it, and several rely on neighbouring lines at idx+1, idx+2 and so on.
		/// </summary>
		private string[] FileLines { get; }
		private Dictionary<string, string> ValueMap { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// First() takes the first prefix that matches, so order matters. "[DeviceSheetFolder" must
		/// come before "[DeviceSheet", or folder headers would be read as device sheets. The bare
		/// "[" entry is a catch-all, so First never throws for a line that starts with '['.
		/// </summary>
		private readonly List<Tuple<string, ProjectFileState>> projectFileStates = new List<Tuple<string, ProjectFileState>>
		{
			new Tuple<string, ProjectFileState>("[Document", ProjectFileState.eDocument),
			new Tuple<string, ProjectFileState>("[DeviceSheetFolder", ProjectFileState.eDeviceSheetFolder),
			new Tuple<string, ProjectFileState>("[DeviceSheet", ProjectFileState.eDeviceSheet),
			new Tuple<string, ProjectFileState>("[LibraryUpdateOptions]", ProjectFileState.eLibraryUpdateOptions),
			new Tuple<string, ProjectFileState>("[", ProjectFileState.eUnknown)
		};

		private PrjPcbContent(string[] fileLines)
		{
			FileLines = fileLines;
		}

		/// <summary>
		/// The only way to build an instance. The object initializer sets the delegates and Parse
		/// then normalises the lines. Because the array is stored by reference, the caller's
		/// fileLines array itself is changed by the time Create returns.
		/// </summary>
		public static PrjPcbContent Create(string[] fileLines, Func<string, string> fullDocumentPath, Func<string> managedSheetsPath)
		{
			var activeProject = new PrjPcbContent(fileLines){fullDocumentPath = fullDocumentPath, managedSheetsPath = managedSheetsPath};
			activeProject.Parse();
			return activeProject;
		}

		private void Parse()
		{
			for (var idx = 0; idx < FileLines.Length; idx++)
			{
				var line = FileLines[idx];
				string key, value;
                if (TryParseLine(line, out key, out value))
                {
					// A key that appears again, in any section, replaces the earlier value.
					// GetStringValue and GetIntValue therefore see the last occurrence in the
					// file.
					ValueMap[key] = value;
					// Rewriting the line without surrounding spaces lets the later StartsWith
					// checks such as "Name=" or "Positive=" match. For example, " Name = R1 "
					// becomes "Name=R1". Lines with no '=' (most headers) are left as they are.
					FileLines[idx] = key + "=" + value;
				}
			}
        }

		public ProjectOptions GetProjectOptions()
		{
			// GetIntValue yields null when the key is missing or not an integer, and ConvertToInt
			// then uses the given default.
			var crossRefStyle = (TCrossRefSheetStyle)ConvertToInt(GetIntValue("CrossRefSheetStyle"), (int)TCrossRefSheetStyle.eCrossRefSheetStyle_ShortFullPath);
			var crossRefLocationStyle = (TCrossRefLocationStyle)ConvertToInt(GetIntValue("CrossRefLocationStyle"), (int)TCrossRefLocationStyle.eSymbolNextTo);
			// The flag defaults to true when absent. The file's own cross-ref sheet and location
			// styles survive only when the key is present with a value other than 1, such as 0;
			// otherwise the global settings replace them.
			if (ConvertToBool(GetIntValue("CrossRefFollowFromMainSettings"), true))
			{
				var serviceProvider = IoCProvider.Resolve<IGlobalSettingsProvider>();
				var settings = serviceProvider.GlobalSettings;
				crossRefStyle = settings.GetCrossRefSheetStyle();
				crossRefLocationStyle = settings.GetCrossRefLocationStyle();
			}

			// Boolean flags count as true only when the stored integer is exactly 1. A value of 2
			// gives false, while a missing or non-numeric value gives the listed default.
			// NewIndexingOfSheetSymbols also needs the schematic feature switch on. The two
			// ChannelRoom strings are null when absent, AutoCrossReferences is -1 when absent, and
			// each Collect/Get call below rescans FileLines.
			return new ProjectOptions(
					 ConvertToBool(GetIntValue("AllowPortNetNames"), false),
					 ConvertToBool(GetIntValue("AllowSheetEntryNetNames"), true),
					 ConvertToBool(GetIntValue("NetlistSinglePinNets"), false),
					 ConvertToBool(GetIntValue("AppendSheetNumberToLocalNets"), false),
					 ConvertToBool(GetIntValue("NameNetsHierarchically"), false),
					 ConvertToBool(GetIntValue("PowerPortNamesTakePriority"), false),
					 ConvertToBool(GetIntValue("AutoSheetNumbering"), false),
					 IoCProvider.Resolve<ISchematicFeatures>().NewIndexingOfSheetSymbols() && ConvertToBool(GetIntValue("NewIndexingOfSheetSymbols"), false),
					 (TFlattenMode)ConvertToInt(GetIntValue("HierarchyMode"), (int)TFlattenMode.eMode_Definition),
					 (TChannelRoomNamingStyle)ConvertToInt(GetIntValue("ChannelRoomNamingStyle"), (int)TChannelRoomNamingStyle.eChannelRoomNamingStyle_RoomDesignator),
					 GetStringValue("ChannelRoomLevelSeperator"),
					 GetStringValue("ChannelDesignatorFormatString"),
					 ConvertToBool(GetIntValue("ReportSuppressedErrorsInMessages"), false),
					 CollectProjectClassGenOptions(),
					 CollectDocumentsOptions(),
					 CollectLibraryUpdateOptions(),
					 GetErrorReportingOptions(),
					 GetERCConnectionMatrixOptions(),
					 ConvertToBool(GetIntValue("PinSwapBy_Netlabel"), false),
					 ConvertToBool(GetIntValue("PinSwapBy_Pin"), false),
					 CollectDeviceSheetsFolders(),
					 CollectManagedSheetFolders(),
					 CollectParameters(),
					 new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
					 crossRefStyle,
					 crossRefLocationStyle,
					 (TCrossRefPorts)ConvertToInt(GetIntValue("CrossRefPorts"), (int)TCrossRefPorts.eCrossRefPorts_TopMiddleRight),
					 ConvertToBool(GetIntValue("CrossRefCrossSheets"), true),
					 ConvertToBool(GetIntValue("CrossRefSheetEntries"), false),
					 CollectDiffPairSuffixes(),
					 ConvertToInt(GetIntValue("AutoCrossReferences"), -1)
				);
		}

		/// <summary>
		/// Component and net class generation switches. NetClassAutoBusEnabled and
		/// NetClassManualEnabled default to true when missing; the others default to false.
		/// </summary>
		private ProjectClassGenOptions CollectProjectClassGenOptions()
		{
			return new ProjectClassGenOptions(ConvertToBool(GetIntValue("CompClassManualEnabled"), false),
												ConvertToBool(GetIntValue("CompClassManualRoomEnabled"), false),
												ConvertToBool(GetIntValue("NetClassAutoBusEnabled"), true),
												ConvertToBool(GetIntValue("NetClassAutoCompEnabled"), false),
												ConvertToBool(GetIntValue("NetClassAutoNamedHarnessEnabled"), false),
												ConvertToBool(GetIntValue("NetClassManualEnabled"), true),
												ConvertToBool(GetIntValue("NetClassSeparateForBusSections"), false));

		}

		/// <summary>
		/// Builds one LibraryUpdateOption per complete six-line record inside a
		/// [LibraryUpdateOptions] section.
		/// </summary>
		private LibraryUpdateOptions CollectLibraryUpdateOptions()
		{
			var libraryUpdateOptions = new LibraryUpdateOptions();
			var section = ProjectFileState.eUnknown;
			// The loop stops five lines early so that idx+5 is always a valid index. A record
			// starting in the last five lines can't be complete and is never read.
			for (var idx = 0; idx < FileLines.Length - 5; idx++)
			{
				var line = FileLines[idx];
				if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					section = projectFileStates.First(state => line.StartsWith(state.Item1, StringComparison.OrdinalIgnoreCase)).Item2;
					continue;
				}
				string value;

                // A record must be six consecutive lines in this order:
                // ComponentLibIdentifierKind, ComponentLibraryIdentifier, ComponentDesignItemID,
                // ComponentSymbolReference, ComponentUpdate, ComponentIsDeviceSheet. Keys are
                // matched by prefix. Any mismatch drops the record silently and scanning resumes
                // at the next line.
                if (ProjectFileState.eLibraryUpdateOptions == section &&
					Parse(line, "ComponentLibIdentifierKind", out value))
				{
					// An unrecognised kind string falls back to the path kind instead of rejecting
					// the record.
					var libKind = ConvertToLibIdentifierKind(value, TLibIdentifierKind.eLibIdentifierKindPath);
					if (Parse(FileLines[idx + 1], "ComponentLibraryIdentifier", out value))
					{
						var libraryPath = value;
						if (Parse(FileLines[idx + 2], "ComponentDesignItemID", out value))
						{
							var itemName = value;
							if (Parse(FileLines[idx + 3], "ComponentSymbolReference", out value))
							{
								var refName = value;
								int tmpvalue;
								// ComponentUpdate and ComponentIsDeviceSheet must parse as
								// integers, and only 1 gives true.
								if (Parse(FileLines[idx + 4], "ComponentUpdate", out value) && Int32.TryParse(value, out tmpvalue))
								{
									var isUpdateAllowed = ConvertToBool(tmpvalue, false);
									if (Parse(FileLines[idx + 5], "ComponentIsDeviceSheet", out value) && Int32.TryParse(value, out tmpvalue))
									{
										var isDeviceSheet = ConvertToBool(tmpvalue, false);

										var libUpsateOptionLibraryIdentifier = new FullLibraryIdentifier(libKind, libraryPath);
										var updateOption = new LibraryUpdateOption(libUpsateOptionLibraryIdentifier, itemName, refName, isUpdateAllowed, isDeviceSheet);
										libraryUpdateOptions.AddLibraryUpdateOption(updateOption);
									}
								}
							}
						}
					}
				}
			}
			return libraryUpdateOptions;
		}

        /// <summary>
        /// Boolean keys such as ClassGenCCAutoEnabled are true for any value except "0". The
        /// DocumentOptions object is created on the first key=value line of a [Document] or
        /// [DeviceSheet] section, and its IsDeviceSheet flag comes from that section. Keys it
        /// doesn't know are ignored.
        /// </summary>
        public DocumentsOptions CollectDocumentsOptions()
		{
			var documentOptions = new Dictionary<string, DocumentOptions>(StringComparer.OrdinalIgnoreCase);
			var section = ProjectFileState.eUnknown;
			DocumentOptions currentDocumentOptions = null;
			foreach (var line in FileLines)
			{
				// The last entry in the file has no following header, so it is stored after the
				// loop.
				if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					// A document entry is stored when the next header starts or the file ends, if it
					// has a non-empty path; entries without DocumentPath are dropped, and a duplicate
					// path overwrites the earlier entry.
					if (currentDocumentOptions != null && currentDocumentOptions.DocumentFullPath.Length != 0)
					{
						documentOptions[currentDocumentOptions.DocumentFullPath] = currentDocumentOptions;
						currentDocumentOptions = null;
					}

					section = projectFileStates.First(state => line.StartsWith(state.Item1, StringComparison.OrdinalIgnoreCase)).Item2;
					continue;
				}

				string key, value;
				if (section.Equals(ProjectFileState.eUnknown))
				{
					continue;
				}

				if (!TryParseLine(line, out key, out value))
                {
					continue;
				}
				
				// Lines under [DeviceSheetFolder] and [LibraryUpdateOptions] pass the checks above
				// but are skipped here.
				if (ProjectFileState.eDocument == section || ProjectFileState.eDeviceSheet == section)
				{
					if (currentDocumentOptions == null)
					{
						currentDocumentOptions = new DocumentOptions { IsDeviceSheet = (ProjectFileState.eDeviceSheet == section) };
					}

					switch (key)
					{
						case "DocumentPath":
							currentDocumentOptions.DocumentFullPath = fullDocumentPath(value);
							break;
						case "ClassGenCCAutoEnabled":
							// Empty text or "false" also counts as true here, because only "0" is
							// tested.
							currentDocumentOptions.CompClassAutoEnabled = !value.Equals("0", StringComparison.OrdinalIgnoreCase);
							break;
						case "ClassGenCCAutoRoomEnabled":
							currentDocumentOptions.CompClassAutoRoomEnabled = !value.Equals("0", StringComparison.OrdinalIgnoreCase);
							break;
						case "ClassGenNCAutoScope":
							currentDocumentOptions.NetClassAutoScope = DocumentOptions.NetClassScopeFromString(value);
							break;
						case "GenerateClassCluster":
							currentDocumentOptions.GenerateClassCluster = !value.Equals("0", StringComparison.OrdinalIgnoreCase);
							break;
						case "DocumentUniqueId":
							currentDocumentOptions.DocumentUniqueId = value;
							break;
					}
				}
			}

			if (currentDocumentOptions != null && currentDocumentOptions.DocumentFullPath.Length != 0)
			{
				documentOptions[currentDocumentOptions.DocumentFullPath] = currentDocumentOptions;
			}

			return new DocumentsOptions(documentOptions);
		}

		/// <summary>
		/// Walks [DeviceSheetFolder...] sections. A Path line chooses the folder and the following
		/// IncludeSubFolders line emits it, so Path must come first. The result keeps file order
		/// and drops repeated folders.
		/// </summary>
		public List<SheetFolderInfo> CollectDeviceSheetsFolders()
		{
			var uniqueFolders = new HashSet<string>();
			var result = new List<SheetFolderInfo>();

			var currentFolder = string.Empty;
			var section = ProjectFileState.eUnknown;

			foreach (var line in FileLines)
			{
				if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					section = projectFileStates.First(state => line.StartsWith(state.Item1, StringComparison.OrdinalIgnoreCase)).Item2;
					continue;
				}

				string key, value;
				if (ProjectFileState.eDeviceSheetFolder == section && TryParseLine(line, out key, out value))
				{
					if (key.Equals("Path", StringComparison.OrdinalIgnoreCase))
					{
						var folder = value;

						// A path that exists as written is used unchanged. Otherwise it is
						// resolved through fullDocumentPath and checked again, which touches the
						// file system on every call.
						if(Directory.Exists(folder))
						{
							currentFolder = folder;
						}
						else
						{
							var fullDocPath = fullDocumentPath(folder);
							if(Directory.Exists(fullDocPath))
							{
								currentFolder = fullDocPath;
							}
							else
							{
								// Clearing the folder makes the next IncludeSubFolders line skip
								// the entry, so folders that don't exist never reach the result.
								currentFolder = string.Empty;
							}
						}
					}
					else if (key.Equals("IncludeSubFolders", StringComparison.OrdinalIgnoreCase)
					  && int.TryParse(value, out int result1))
					{
						// The HashSet uses the default case-sensitive comparer. A folder listed
						// twice with the same spelling keeps only the IncludeSubFolders value of
						// its first listing.
						if(currentFolder.Length != 0 && uniqueFolders.Add(currentFolder))
						{
							// ConvertToBool(int?, ...) gives true only for 1, so
							// IncludeSubFolders=2 means false.
							result.Add(new Melnotro.Sch.Base.Settings.SheetFolderInfo(currentFolder, ConvertToBool(result1, false)));
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Always returns exactly one folder, the managedSheetsPath result, with subfolders
		/// included.
		/// </summary>
		public List<SheetFolderInfo> CollectManagedSheetFolders()
		{
			var result = new List<SheetFolderInfo>();
			result.Add(new Melnotro.Sch.Base.Settings.SheetFolderInfo(managedSheetsPath(), true));
			return result;
		}

		/// <summary>
		/// Project-level parameters come from headers starting with "[Parameter" and having no
		/// underscore; underscore headers belong to variants and are read by
		/// CollectVariationsAndParameters. The header must be followed directly by a Name= line and
		/// then a Value= line.
		/// </summary>
		private Dictionary<string, string> CollectParameters()
		{
			var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// The bound Length-2 keeps idx+2 in range, so a header in the last two lines is
			// ignored.
			for (var idx = 0; idx < FileLines.Length - 2; idx++)
			{
				if (FileLines[idx].StartsWith("[Parameter", StringComparison.OrdinalIgnoreCase) &&
					!FileLines[idx].Contains("_", StringComparison.OrdinalIgnoreCase) &&
					FileLines[idx + 1].StartsWith("Name=", StringComparison.OrdinalIgnoreCase) &&
					FileLines[idx + 2].StartsWith("Value=", StringComparison.OrdinalIgnoreCase))
				{
					var paramName = FileLines[idx + 1].Substring("Name=".Length);
					var paramValue = FileLines[idx + 2].Substring("Value=".Length);
					// A value of "*" is stored as an empty string. A repeated name, compared
					// case-insensitively, replaces the earlier value.
					result[paramName] = (paramValue.Equals("*", StringComparison.OrdinalIgnoreCase)) ? string.Empty : paramValue;
				}
			}

			return result;
		}

		/// <summary>
		/// Each "[DiffPairSuffix..." header followed directly by Positive= and Negative= lines adds
		/// one suffix pair. Pairs keep file order, and repeats are not merged.
		/// </summary>
		private List<DifferentialPairSuffix> CollectDiffPairSuffixes()
		{
			var result = new List<DifferentialPairSuffix>();
			for (var idx = 0; idx < FileLines.Length - 2; idx++)
			{
				if (FileLines[idx].StartsWith("[DiffPairSuffix", StringComparison.OrdinalIgnoreCase) &&
					FileLines[idx + 1].StartsWith("Positive=", StringComparison.OrdinalIgnoreCase) &&
					FileLines[idx + 2].StartsWith("Negative=", StringComparison.OrdinalIgnoreCase))
				{
					var posSuffix = FileLines[idx + 1].Substring("Positive=".Length);
					var negSuffix = FileLines[idx + 2].Substring("Negative=".Length);
					result.Add(new DifferentialPairSuffix(posSuffix, negSuffix));
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the CurrentVariant= value (the last one seen, or empty) together with the
		/// variants in file order. Each variant gets a running index counting only the variants
		/// that were accepted.
		/// </summary>
		public (string, List<ProjectVariantData>) GetProjectVariants()
		{
			var result = new List<ProjectVariantData>();
			var variantIndex = 0;
			var activatedVariantUniqueId = string.Empty;
			for (var idx = 0; idx < FileLines.Length - 2; idx++)
			{
				if (FileLines[idx].StartsWith("CurrentVariant=", StringComparison.OrdinalIgnoreCase))
				{
					activatedVariantUniqueId = FileLines[idx].Substring("CurrentVariant=".Length);
				}
				else if (FileLines[idx].StartsWith("[ProjectVariant", StringComparison.OrdinalIgnoreCase))
				{
					string uniqueId, description;
					int varIdx;
					// Two layouts are accepted: UniqueID= then Description=, or Description=
					// alone. varIdx is the offset from the header to the first line after the
					// description, where variation lines begin.
					if (FileLines[idx + 1].StartsWith("UniqueID=", StringComparison.OrdinalIgnoreCase))
					{
						if (!FileLines[idx + 2].StartsWith("Description=", StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}
						uniqueId = FileLines[idx + 1].Substring("UniqueID=".Length);
						description = FileLines[idx + 2].Substring("Description=".Length);
						varIdx = 3;
					}
					else
					{
						if (!FileLines[idx + 1].StartsWith("Description=", StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}
						// With no stored UniqueID a fresh upper-case GUID is made, so such a
						// variant gets a different id on every call.
						uniqueId = Guid.NewGuid().ToString().ToUpper();
						description = FileLines[idx + 1].Substring("Description=".Length);
						varIdx = 2;
					}
					var projectVar = new ProjectVariantData(uniqueId, description, variantIndex);
					variantIndex++;
					CollectVariationsAndParameters(idx + varIdx, projectVar);
					result.Add(projectVar);
				}
			}
			return (activatedVariantUniqueId, result);
		}

		/// <summary>
		/// Reads error levels from the first "[Electrical Rules Check" section. The section ends at
		/// the next '[' line or at the end of the file. Each TErrorKind is looked up by its stored
		/// key, and kinds that are absent keep the level given by new ErrorReportingOptions().
		/// </summary>
		public ErrorReportingOptions GetErrorReportingOptions()
		{
			var result = new ErrorReportingOptions();

			var firstErcOptionIdx = -1;
			var lastErcOptionIdx = -1;

			for (var idx = 0; idx < FileLines.Length; idx++)
			{
				if (FileLines[idx].StartsWith("[Electrical Rules Check", StringComparison.OrdinalIgnoreCase))
				{
					firstErcOptionIdx = idx + 1;
					break;
				}
			}
			// Without the section no file values are read, and
			// UpdateErrorReportingOptionsIfRequired is not applied either.
			if (-1 == firstErcOptionIdx)
			{
				return result;
			}

			for (var idx = firstErcOptionIdx; idx < FileLines.Length; idx++)
			{
				if (FileLines[idx].StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					lastErcOptionIdx = idx - 1;
					break;
				}
			}

			// No later header means the section runs to the last line. If the header is itself the
			// last line, the range is empty because the first index is then past the last.
			if (-1 == lastErcOptionIdx)
			{
				lastErcOptionIdx = FileLines.Length - 1;
			}

			// Only the first line with a matching key counts for each kind. A non-numeric value,
			// or one that isn't a defined TErrorLevel, leaves that kind unchanged.
			foreach (var errKind in Enum.GetValues(typeof(TErrorKind)).Cast<TErrorKind>())
			{
				for (var idx = firstErcOptionIdx; idx <= lastErcOptionIdx; idx++)
				{
					var cLineMarker = GetErrorKindNameForStore(errKind) + "=";
					if (FileLines[idx].StartsWith(cLineMarker, StringComparison.OrdinalIgnoreCase))
					{
						var valueStr = FileLines[idx].Substring(cLineMarker.Length).Trim();
						if (!Int32.TryParse(valueStr, out int tmpValue) || !Enum.IsDefined(typeof(TErrorLevel), tmpValue))
						{
							break;
						}
						result.SetErrorLevel(errKind, (TErrorLevel)tmpValue);
						// When the consumed line is the first in the range, the range start moves
						// past it. If lines follow the enum order, each later search then begins
						// at its own line.
						if (idx == firstErcOptionIdx)
						{
							firstErcOptionIdx++;
						}
						break;
					}
				}
			}

			// Feature switches are applied after the file values, so they override whatever the
			// file set for those two kinds.
			UpdateErrorReportingOptionsIfRequired(result);

			return result;
		}

		/// <summary>
		/// Key of each error kind in the ERC section. Two kinds have their own names; every other
		/// kind uses "Type" plus its numeric value plus one, so enum value 0 maps to "Type1" and 4
		/// to "Type5".
		/// </summary>
		private string GetErrorKindNameForStore(TErrorKind errorKind)
		{
			switch(errorKind)
			{
			 case TErrorKind.eError_AlternateItemPairFail:
					return "MultiChannelAlternate";

				case TErrorKind.eError_AlternateItemFail:
					return "AlternateItemFail";

				default:
					return "Type" + (int)(errorKind + 1);
			}
		}

		/// <summary>
		/// Turns off reporting of the alternate-pair error when multichannel alternate parts are
		/// supported. Turns off reporting of the designator uniqueness error when new sheet symbol
		/// indexing is unavailable.
		/// </summary>
		private void UpdateErrorReportingOptionsIfRequired(ErrorReportingOptions options)
		{
			var schematicFeatures = IoCProvider.Resolve<ISchematicFeatures>();

			if(schematicFeatures.SupportForAlternatePartsInMultichannels())
			{
				options.SetErrorLevel(TErrorKind.eError_AlternateItemPairFail, TErrorLevel.eErrorLevel_NoReport);
			}

			if(!schematicFeatures.NewIndexingOfSheetSymbols())
			{
				options.SetErrorLevel(TErrorKind.eError_DesignatorNotUniqueInPhysicalSheet_Or_NotUniqueInProject, TErrorLevel.eErrorLevel_NoReport);
			}
		}

		/// <summary>
		/// Scans forward from a variant's first line after its description. It collects VariationN=
		/// lines and underscore "[Parameter..." blocks, and stops at any other '[' header or at the
		/// end of the file.
		/// </summary>
		private void CollectVariationsAndParameters(int idx, ProjectVariantData projectVariant)
		{
			for (; idx < FileLines.Length; idx++)
			{
				var line = FileLines[idx];
				if (line.StartsWith("Variation", StringComparison.OrdinalIgnoreCase) && char.IsDigit(line["Variation".Length]))
				{
					// After Parse, a line reads for example
					// "Variation1=Designator=R1|UniqueId=X|Kind=1|AlternatePart=...". The first
					// element still carries the "Variation1=" key, which is why it is searched
					// with Contains and IndexOf instead of StartsWith.
					var lineElements = line.Split('|');

					if (lineElements.Length >= 4 &&
						lineElements[0].Contains("Designator=", StringComparison.OrdinalIgnoreCase) &&
						lineElements[1].StartsWith("UniqueId=", StringComparison.OrdinalIgnoreCase) &&
						lineElements[2].StartsWith("Kind=", StringComparison.OrdinalIgnoreCase) &&
						lineElements[3].StartsWith("AlternatePart=", StringComparison.OrdinalIgnoreCase))
					{

						var designator = lineElements[0].Substring(lineElements[0].IndexOf("Designator=", StringComparison.OrdinalIgnoreCase) + "Designator=".Length);
						var variationUniqueId = lineElements[1].Substring("UniqueId=".Length);
						if (!string.IsNullOrWhiteSpace(variationUniqueId))
						{
							var variationKind = ConvertToVariationKind(lineElements[2].Substring("Kind=".Length), TVariationKind.eVariationKindNotFitted);
							// Only the alternate kind keeps its AlternatePart text and reads the
							// AltLibLink_ elements that start at element 4; other kinds get an
							// empty part and a null link.
							var alternatePart = variationKind == TVariationKind.eVariationKindAlternate ? lineElements[3].Substring("AlternatePart=".Length) : string.Empty;
							var libraryLink = variationKind == TVariationKind.eVariationKindAlternate ? GetVariationAlternateLibraryLink(lineElements, 4) : null;
							// An alternate link that fails its own validity check downgrades the
							// variation to not fitted, while the link object is still passed on.
							if (libraryLink != null && !libraryLink.IsValid())
							{
								variationKind = TVariationKind.eVariationKindNotFitted;
							}
							var variation = new VariationData(designator, variationUniqueId, variationKind, alternatePart, libraryLink);
							// Parameter lines for this variation are searched from the line after
							// it; this is separate from the outer loop, which still goes on to
							// visit those lines.
							CollectVariationParameters(idx + 1, variation);
							projectVariant.AddVariation(variation);
						}
						else
						{
							Logger.Error("Variation {0} ignored as it can't be created without a valid UniqueId.", designator);
						}
					}
					else
					{
						Logger.Error("Project file contains a broken definition of \"{0}\" ProjectVariant's Variation.", projectVariant.Description);
					}
				}
				else if (line.StartsWith("[Parameter", StringComparison.OrdinalIgnoreCase) && line.Contains("_", StringComparison.OrdinalIgnoreCase))
				{
					// A variant parameter needs Name= and Value= on the next two lines, and idx+2
					// must exist. Unlike CollectParameters, a value of "*" is kept as it is.
					if (idx < FileLines.Length - 2 &&
						FileLines[idx + 1].StartsWith("Name=", StringComparison.OrdinalIgnoreCase) &&
						FileLines[idx + 2].StartsWith("Value=", StringComparison.OrdinalIgnoreCase))
					{
						var paramName = FileLines[idx + 1].Substring("Name=".Length);
						var paramValue = FileLines[idx + 2].Substring("Value=".Length);
						projectVariant.AddParameter(paramName, paramValue);
					}
					else
					{
						Logger.Error("Project file contains a broken definition of \"{0}\" ProjectVariant's Parameter.", projectVariant.Description);
					}
				}
				else if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					// onto the next project variant or something else in the file
					break;
				}
			}
		}

		/// <summary>
		/// Reads "AltLibLink_&lt;Property&gt;=&lt;value&gt;" elements from data[idx] onward. For
		/// example, "AltLibLink_Footprint=SOIC8" gives property "Footprint" and value "SOIC8".
		/// Unknown properties and other elements are ignored, and fields that are absent keep the
		/// defaults set above.
		/// </summary>
		private AlternateLibraryLink GetVariationAlternateLibraryLink(string[] data, int idx)
		{
			var libIdentifierKind = TLibIdentifierKind.eLibIdentifierKindPath;
			var libraryIdentifier = string.Empty;
			var symbolReference = string.Empty;
			var designItemId = string.Empty;
			var useLibraryName = false;
			var sourceLibraryName = string.Empty;
			var useDatabaseTableName = false;
			var databaseTableName = string.Empty;
			var vaultGUID = string.Empty;
			var itemGUID = string.Empty;
			var revisionGUID = string.Empty;
			var footprint = string.Empty;
			var isSameFootprint = false;
			for (; idx < data.Length; idx++)
			{
				var element = data[idx];
				if (element.StartsWith("AltLibLink_", StringComparison.OrdinalIgnoreCase) && element.Contains("=", StringComparison.OrdinalIgnoreCase))
				{
					// The property name is the text between the prefix and the first '='. The
					// value is everything after that '=', so a value may itself contain '='.
					var property = element.Substring("AltLibLink_".Length, element.IndexOf("=", StringComparison.OrdinalIgnoreCase) - "AltLibLink_".Length);
					var value = element.Substring(element.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1);
					switch (property)
					{
						case "LibIdentifierKind":
							libIdentifierKind = ConvertToLibIdentifierKind(value, TLibIdentifierKind.eLibIdentifierKindPath);
							break;
						case "LibraryIdentifier":
							libraryIdentifier = value;
							break;
						case "SymbolReference":
							symbolReference = value;
							break;
                        case "DesignItemID":
							designItemId = value;
							break;
						case "UseLibraryName":
							// The string overload uses bool.TryParse, so "True" or "false" are
							// understood but "1" falls back to false.
							useLibraryName = ConvertToBool(value, false);
							break;
						case "SourceLibraryName":
							sourceLibraryName = value;
							break;
						case "UseDBTableName":
							useDatabaseTableName = ConvertToBool(value, false);
							break;
						case "DatabaseTableName":
							databaseTableName = value;
							break;
						case "VaultGUID":
							vaultGUID = value;
							break;
						case "ItemGUID":
							itemGUID = value;
							break;
						case "RevisionGUID":
							revisionGUID = value;
							break;
						case "Footprint":
							footprint = value;
							break;
						case "IsSameFootprint":
							isSameFootprint = ConvertToBool(value, false);
							break;
					}
				}
			}
			return new AlternateLibraryLink(libIdentifierKind, libraryIdentifier, symbolReference, designItemId, useLibraryName, sourceLibraryName, useDatabaseTableName, databaseTableName,
				vaultGUID, itemGUID, revisionGUID, footprint, isSameFootprint);
		}

		/// <summary>
		/// Adds parameters from ParamVariationN lines whose following line ends with this
		/// variation's designator. Section headers don't stop the scan; only a line starting with
		/// "Variation" or the end of the file does.
		/// </summary>
		private void CollectVariationParameters(int idx, VariationData variation)
		{
			// The bound Length-1 keeps idx+1 in range for the designator check.
			for (; idx < FileLines.Length - 1; idx++)
			{
				var line = FileLines[idx];
				if (line.StartsWith("ParamVariation", StringComparison.OrdinalIgnoreCase) && char.IsDigit(line["ParamVariation".Length]) &&
					FileLines[idx + 1].EndsWith(variation.Designator, StringComparison.OrdinalIgnoreCase))
				{
					var lineElements = line.Split('|');
					if (lineElements.Length >= 2 &&
						lineElements[0].Contains("ParameterName=", StringComparison.OrdinalIgnoreCase) &&
						lineElements[1].StartsWith("VariantValue=", StringComparison.OrdinalIgnoreCase))
					{
						// As with variations, the first '|' element keeps the ParamVariationN= key
						// in front of ParameterName=, so the name is cut out after that marker.
						var paramName = lineElements[0].Substring(lineElements[0].IndexOf("ParameterName=", StringComparison.OrdinalIgnoreCase) + "ParameterName=".Length);
						var paramValue = lineElements[1].Substring("VariantValue=".Length);
						variation.AddParameter(paramName, paramValue);
					}
				}
				else if (line.StartsWith("Variation", StringComparison.OrdinalIgnoreCase))
				{
					// next variation -> done with current one
					break;
				}
			}
		}

		/// <summary>
		/// Only the first "[ERC Connection Matrix]" header is used. Without one, the new
		/// ERCConnectionMatrix is returned unchanged.
		/// </summary>
		private ERCConnectionMatrix GetERCConnectionMatrixOptions()
		{
			var result = new ERCConnectionMatrix();
			var ercEntries = new Dictionary<int, string>();

			for (int idx = 0; idx < FileLines.Length - 2; idx++)
			{
				if (FileLines[idx].StartsWith("[ERC Connection Matrix]", StringComparison.OrdinalIgnoreCase))
				{
					// Reads consecutive lines beginning with "L" after the header, such as
					// "L3=...", and treats the digits up to "=" as the row number. A malformed or
					// repeated number throws; the rows end at the first other line or the file end.
					for (idx++; idx < FileLines.Length && FileLines[idx].StartsWith("L", StringComparison.OrdinalIgnoreCase); idx++)
					{
						var curLine = FileLines[idx];

						var equalPos = curLine.IndexOf("=", StringComparison.OrdinalIgnoreCase);
						var entrieNr = int.Parse(curLine.Substring(1, equalPos - 1));
						ercEntries.Add(entrieNr, curLine.Substring(equalPos + 1));
					}
					// Rows are sorted by their number before parsing, so "L2" listed before "L1"
					// still reaches ParseFromStrings in order L1, L2.
					result.ParseFromStrings(ercEntries.OrderBy(c => c.Key).Select(c => c.Value).ToList());
					break;
				}
			}

			return result;
		}

		public Dictionary<string, uint> GetNetInfos()
		{
			var netInfos = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);

			var netInfosSectionStartIndex = -1;
			for (int idx = 0; idx < FileLines.Length; idx++)
			{
				if (FileLines[idx].Equals("[NetInfos]", StringComparison.OrdinalIgnoreCase))
				{
					netInfosSectionStartIndex = idx;
					break;
				}
			}
			if (netInfosSectionStartIndex != -1)
			{
				for (int netInfosSectionRecordIndex = netInfosSectionStartIndex + 1; netInfosSectionRecordIndex < FileLines.Length; netInfosSectionRecordIndex++)
				{
					var netInfosSectionRecord = FileLines[netInfosSectionRecordIndex];

					var expectedNetInfosSectionRecordKey = string.Format("{0}{1}=", c_NetInfosSectionRecordKey, netInfosSectionRecordIndex - netInfosSectionStartIndex);
					if (!netInfosSectionRecord.StartsWith(expectedNetInfosSectionRecordKey, StringComparison.OrdinalIgnoreCase))
					{
						break;
					}
					var netInfosSectionRecordValue = netInfosSectionRecord.Substring(expectedNetInfosSectionRecordKey.Length);
					string sectionRecordNetName;
					uint sectionRecordNetColor;
					// A record that is numbered correctly but malformed is skipped without ending
					// the scan. A repeated net name, compared case-insensitively, keeps the last
					// colour.
					if (TryGetNetInfo(netInfosSectionRecordValue, out sectionRecordNetName, out sectionRecordNetColor))
					{
						netInfos[sectionRecordNetName] = sectionRecordNetColor;
					}
				}
			}

			return netInfos;
		}

		/// <summary>
		/// Accepts exactly two '|' parts, NetName= then NetColor=, both non-empty. On false both
		/// outputs are reset, and the hex branch's TryParse leaves the colour at 0 when it fails.
		/// </summary>
		private bool TryGetNetInfo(string sectionRecord, out string sectionRecordNetName, out uint sectionRecordNetColor)
		{
			var expectedSectionRecordParameterKeys = sectionRecord.Split(new char[] { c_SectionRecordParameterDelimiter }, StringSplitOptions.None);

			if (expectedSectionRecordParameterKeys.Length == c_ExpectedSectionRecordParameterKeysCount
				&& TryGetSectionRecordParameterValue(expectedSectionRecordParameterKeys[0], c_NetInfoSectionRecordNetNameParameterKey, out sectionRecordNetName))
			{
				string sectionRecordNetColorAsString;
				if (!TryGetSectionRecordParameterValue(expectedSectionRecordParameterKeys[1], c_NetInfoSectionRecordNetColorParameterKey, out sectionRecordNetColorAsString))
				{
					sectionRecordNetName = string.Empty;
					sectionRecordNetColor = default(uint);
					return false;
				}

				var wasNetColorParsed = false;
				// Indexing [0] is safe because TryGetSectionRecordParameterValue rejects empty
				// values. "$0000FF00" is read as hexadecimal 0x0000FF00.
				if (sectionRecordNetColorAsString[0] == c_NetInfoSectionRecordNetColorHexaDecimalPrefix)
				{
					wasNetColorParsed = uint.TryParse(sectionRecordNetColorAsString.Substring(1), NumberStyles.HexNumber,
						NumberFormatInfo.CurrentInfo, out sectionRecordNetColor);
				}
				else
				{
					// Any colour text without the '$' prefix is left to BasicTypes.TryGetColor.
					wasNetColorParsed = BasicTypes.TryGetColor(sectionRecordNetColorAsString, out sectionRecordNetColor);
				}
				return wasNetColorParsed;
			}
			else
			{
				sectionRecordNetName = string.Empty;
				sectionRecordNetColor = default(uint);
				return false;
			}
		}

		/// <summary>
		/// Formats net colours as record values, sorted by name with invariant culture ignoring
		/// case. The strings carry no NetN= key: GetNetInfos reads them back only when they are
		/// written as Net1=, Net2=, and so on, directly after the [NetInfos] header.
		/// </summary>
		public static List<string> GetNetInfosToExport(IReadOnlyDictionary<string, uint> netInfos)
		{
			var netInfosSectionRecordsToExport = new List<string>();

			var c_NetNamesSortComparer = StringComparer.InvariantCultureIgnoreCase;
			var orderedNetNames = netInfos.Keys.OrderBy(netName => netName, c_NetNamesSortComparer);

			foreach (var orderedNetName in orderedNetNames)
			{
				var netColor = netInfos[orderedNetName];

				string netColorAsString;
				if (!BasicTypes.TryGetColorString(netColor, out netColorAsString))
				{
					// Fallback form: '$' plus eight upper-case hex digits, so 255 becomes
					// "$000000FF", which TryGetNetInfo parses back through its hex branch.
					netColorAsString = string.Format("{0}{1:X8}", c_NetInfoSectionRecordNetColorHexaDecimalPrefix, netColor);

				}

				var netInfosSectionRecordToExport = c_NetInfoSectionRecordNetNameParameterKey + c_SectionRecordParameterKeyValueDelimiter + orderedNetName
					+ c_SectionRecordParameterDelimiter + c_NetInfoSectionRecordNetColorParameterKey + c_SectionRecordParameterKeyValueDelimiter + netColorAsString;
				netInfosSectionRecordsToExport.Add(netInfosSectionRecordToExport);
			}

			return netInfosSectionRecordsToExport;
		}

		/// <summary>
		/// Same numbered layout as GetNetInfos, with records Mapping1=, Mapping2= and so on after a
		/// "[UniqueIdsMappings]" line. The dictionary uses the default case-sensitive comparer, and
		/// for a repeated SchHandle the first mapping is kept, unlike net colours where the last
		/// wins.
		/// </summary>
		public Dictionary<string, string> GetUniqueIdsMappings()
		{
			var uniqueIdsMappings = new Dictionary<string, string>();

			var uniqueIdsMappingsSectionStartIndex = -1;
			for (int idx = 0; idx < FileLines.Length; idx++)
			{
				if (FileLines[idx].Equals("[UniqueIdsMappings]", StringComparison.OrdinalIgnoreCase))
				{
					uniqueIdsMappingsSectionStartIndex = idx;
					break;
				}
			}
			if (uniqueIdsMappingsSectionStartIndex != -1)
			{
				for (int uniqueIdsMappingsSectionRecordIndex = uniqueIdsMappingsSectionStartIndex + 1; uniqueIdsMappingsSectionRecordIndex < FileLines.Length; uniqueIdsMappingsSectionRecordIndex++)
				{
					var uniqueIdsMappingsSectionRecord = FileLines[uniqueIdsMappingsSectionRecordIndex];

					var expectedUniqueIdsMappingsSectionRecordKey = string.Format("{0}{1}=", c_UniqueIdsMappingsSectionRecordKey, uniqueIdsMappingsSectionRecordIndex - uniqueIdsMappingsSectionStartIndex);
					if (!uniqueIdsMappingsSectionRecord.StartsWith(expectedUniqueIdsMappingsSectionRecordKey, StringComparison.OrdinalIgnoreCase))
					{
						break;
					}
					var uniqueIdsMappingsSectionRecordValue = uniqueIdsMappingsSectionRecord.Substring(expectedUniqueIdsMappingsSectionRecordKey.Length);
					string sectionRecordSchHandle;
					string sectionRecordUniqueIdMapping;
					if (TryGetUniqueIdMapping(uniqueIdsMappingsSectionRecordValue, out sectionRecordSchHandle, out sectionRecordUniqueIdMapping) && !uniqueIdsMappings.ContainsKey(sectionRecordSchHandle))
					{
						uniqueIdsMappings.Add(sectionRecordSchHandle, sectionRecordUniqueIdMapping);
					}
				}
			}

			return uniqueIdsMappings;
		}

		/// <summary>
		/// A record must be exactly "SchHandle=...|UniqueIdMapping=..." with both values non-empty;
		/// otherwise both outputs are empty and it returns false.
		/// </summary>
		private bool TryGetUniqueIdMapping(string sectionRecord, out string sectionRecordSchHandle, out string sectionRecordUniqueIdMapping)
		{
			var expectedSectionRecordParameterKeys = sectionRecord.Split(new char[] { c_SectionRecordParameterDelimiter }, StringSplitOptions.None);

			if (expectedSectionRecordParameterKeys.Length == 2
				&& TryGetSectionRecordParameterValue(expectedSectionRecordParameterKeys[0], "SchHandle", out sectionRecordSchHandle)
				&& TryGetSectionRecordParameterValue(expectedSectionRecordParameterKeys[1], "UniqueIdMapping", out sectionRecordUniqueIdMapping))
			{
				return true;
			}
			else
			{
				sectionRecordSchHandle = string.Empty;
				sectionRecordUniqueIdMapping = string.Empty;
				return false;
			}
		}

		/// <summary>
		/// True only when the parameter has a '=', its key equals the expected key ignoring case,
		/// and its trimmed value is not empty.
		/// </summary>
		private bool TryGetSectionRecordParameterValue(string sectionRecordParameter, string expectedSectionRecordParameterKey, out string sectionRecordParameterValue)
		{
			string sectionRecordParameterKey;
			return TryParseLine(sectionRecordParameter, out sectionRecordParameterKey, out sectionRecordParameterValue) && sectionRecordParameterKey.Equals(expectedSectionRecordParameterKey, StringComparison.OrdinalIgnoreCase)
				&& sectionRecordParameterValue.Length != 0;
		}

		/// <summary>
		/// Matches the key by prefix, not by equality. For example, a key "ComponentUpdateX" would
		/// satisfy "ComponentUpdate". On failure the value is reset to empty instead of null.
		/// </summary>
		private bool Parse(string line, string keyPrefix, out string value)
		{
			string key;
			if (TryParseLine(line, out key, out value) && key.StartsWith(keyPrefix, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			value = string.Empty;
			return false;
		}

		/// <summary>
		/// Splits at the first '=' only and trims both sides. "Variation1=Designator=R1" gives key
		/// "Variation1" and value "Designator=R1". Both outputs are null when the line is empty or
		/// has no '='.
		/// </summary>
		private bool TryParseLine(string line, out string key, out string value)
		{
			key = null;
			value = null;
			if (line.Length == 0)
			{
				return false;
			}

			var equalPos = line.IndexOf('=');
			if (equalPos == -1)
			{
				return false;
			}

			key = line.Substring(0, equalPos).Trim();
			value = line.Substring(equalPos + 1).Trim();
			return true;
		}

		/// <summary>
		/// Only exactly 1 is true; 0, 2 or -1 are all false. The default applies only when no
		/// integer was found.
		/// </summary>
		private bool ConvertToBool(int? nullableIntValue, bool defaultValue)
		{
			if (nullableIntValue != null)
			{
				return nullableIntValue == 1;
			}

			return defaultValue;
		}

		/// <summary>
		/// Uses bool.TryParse, so "True" or "false" in any case are read, while "1", "0" or empty
		/// give the default.
		/// </summary>
		private bool ConvertToBool(string strValue, bool defaultValue)
		{
			if (bool.TryParse(strValue, out bool value))
			{
				return value;
			}

			return defaultValue;
		}

		private int ConvertToInt(int? nullableValue, int defaultValue)
		{
			if (nullableValue != null)
			{
				return (int)nullableValue;
			}

			return defaultValue;
		}

		/// <summary>
		/// The number must parse and be a defined TVariationKind value, so "99" or "abc" give the
		/// default.
		/// </summary>
		private TVariationKind ConvertToVariationKind(string strValue, TVariationKind defaultValue)
		{
			if (int.TryParse(strValue, out int tmpValue) && Enum.IsDefined(typeof(TVariationKind), tmpValue))
			{
				return (TVariationKind)tmpValue;
			}

			return defaultValue;
		}

		/// <summary>
		/// Compares the text, ignoring case, against each entry of Consts.cLibIdentifierKindStrings
		/// and returns that entry's key as the kind. Text that matches no entry gives the default.
		/// </summary>
		private TLibIdentifierKind ConvertToLibIdentifierKind(string strValue, TLibIdentifierKind defaultValue)
		{
			foreach (var libIdentifierKindStr in Consts.cLibIdentifierKindStrings)
			{
				if (Consts.cLibIdentifierKindStrings[libIdentifierKindStr.Key].Equals(strValue, StringComparison.OrdinalIgnoreCase))
				{
					return (TLibIdentifierKind)libIdentifierKindStr.Key;
				}
			}

			return defaultValue;
		}

		/// <summary>
		/// Null when the key was never seen by Parse. Lookup ignores case.
		/// </summary>
		private string GetStringValue(string propertyName)
		{
			ValueMap.TryGetValue(propertyName, out var value);
			return value;
		}

		/// <summary>
		/// Null both for a missing key and for a value that isn't an integer, so callers can't tell
		/// those two cases apart.
		/// </summary>
		private int? GetIntValue(string propertyName)
		{
			var strValue = GetStringValue(propertyName);
			if (strValue != null && int.TryParse(strValue, out var value))
			{
				return value;
			}

			return null;
		}
	}


}
