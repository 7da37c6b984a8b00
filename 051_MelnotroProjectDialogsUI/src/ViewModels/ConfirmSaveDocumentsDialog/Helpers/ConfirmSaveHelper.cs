/*
 * Builds the per-document entries of a save-confirmation dialog and supplies the lookups they
 * need: document kind from a path, kind description, display name, icon path and plural text.
 * GetSaveDocumentInfoViewModel finds the kind first, drops documents that need no confirmation in
 * the viewer build, then gathers the description, name and an existing-file path. Kind detection
 * asks the client application first. For unknown or plain text files it then falls back to
 * importer servers, or to a fixed extension list when importers are not checked.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
	using RT_ProjectDialogs;
	using Melnotro.Edp.Classes.DataHelpers;
	using RT_ClientServerInterface;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using RT_Importer;
	using RT_Importer_PCAD;
	using RT_PCB;

	public class ConfirmSaveHelper
	{
		private static List<string> reservedNames = new List<string>
		{
			"CON",
			"PRN",
			"AUX",
			"CLOCK$",
			"NUL",
		};

		/// <summary>
		/// Upper-case extensions with a leading dot that mark a file as ImporterFile when importer
		/// servers are skipped.
		/// </summary>
		private static List<string> importerExtensions = new List<string>
			{
			".PCB",
			".SCH",
			".LIA",
			".LIB",
			".BRD",
			".ALG",
			".CSA",
			".CPA",
			".CDI",
			".CKT",
			".CSPRJPCB",
			".CSPCBDOC",
			".CSSCHDOC",
			".LBR",
			".EGSCH",
			".EGBRD",
			".EPF",
			".LMC",
			".EXPPCB",
			".PDB",
			".CEL",
			".DAT",
			".PRJ",
			".MDXPRJ",
			".1",
			".MAX",
			".DSN",
			".DBC",
			".ASC",
			".OLB",
			".D",
			".DDB",
			".PRO",
			".KICAD_PCB",
			".LLB",
			".C",
			".P",
			".PCF",
			".FTF",
			".EDS",
			".EDF",
		};

		/// <summary>
		/// Extensions whose files are also given the PCAD importer's netlist-type test.
		/// </summary>
		private static List<string> netlistExtensions = new List<string>
			{
			".SCH",
			".LIA",
			".S01",
			".CFG",
			".PDF",
			".PCB",
			".NET",
		};

		/// <summary>
		/// Returns null for documents that need no confirmation, so callers receive no entry for
		/// them.
		/// </summary>
		public static SaveDocumentInfoViewModel GetSaveDocumentInfoViewModel(ISaveDocumentInfo documentInfo, bool proposeSaveToServer)
		{
			string filePath = documentInfo.GetFileName();
			string documentKind = GetDocumentKindFromFullPath(filePath);
			if (!NeedConfirmSavingViewer(documentKind))
			{
				return null;
			}

			string description = GetDescriptionForDocumentKind(documentKind);
			string documentName = GetDocumentNameByPath(filePath);
			string displayString = GetDisplayStringForFullPath(filePath);

			var viewModel = new SaveDocumentInfoViewModel(
					documentInfo, documentKind, description, documentName, displayString, proposeSaveToServer);

			return viewModel;
		}

		public static bool NeedConfirmSavingViewer(ISaveDocumentInfo documentInfo)
		{
			return NeedConfirmSavingViewer(GetDocumentKindFromFullPath(documentInfo.GetFileName()));
		}

		public static string GetDescriptionForDocumentKind(string documentKind)
		{
			// Falls back to "Document" when there is no client or the client doesn't know the
			// kind.
			return DXP.GlobalVars.Client?.GetWindowKindByName(documentKind)?.GetWindowKindDescription() ?? "Document";
		}

		/// <summary>
		/// Only the last character decides the ending. Examples: "Library" gives "Libraries",
		/// "PATCH" gives "PATCHES", "Sheet" gives "Sheets" and "PCB" gives "PCBS". A last character
		/// with no case, such as a digit, equals its upper form and takes "S".
		/// </summary>
		public static string GetPluralString(string text)
		{
			string pluralString = text;
			if (string.IsNullOrEmpty(pluralString))
			{
				return pluralString;
			}

			string lastChar = pluralString.Substring(pluralString.Length - 1, 1);
			switch (lastChar)
			{
				//replace last 'y' with 'ie' and add 's'
				case "y":
					pluralString = pluralString.Substring(0, pluralString.Length - 1) + "ies";
					break;
				//replace last 'Y' with 'IE' and add 'S'
				case "Y":
					pluralString = pluralString.Substring(0, pluralString.Length - 1) + "IES";
					break;
				//add 'es'
				case "h":
					pluralString = pluralString + "es";
					break;
				//add 'ES'
				case "H":
					pluralString = pluralString + "ES";
					break;
				//add 's'
				default:
					if (lastChar == lastChar.ToUpper())
					{
						pluralString = pluralString + "S";
					}
					else
					{
						pluralString = pluralString + "s";
					}
					break;
			}

			return pluralString;
		}

		public static string GetIconPathFromDocumentKind(string documentKind)
		{
			// Needs a non-null client. An unknown kind uses the kind name itself as the icon name,
			// and the result is empty unless the found file exists, which also covers the empty
			// string returned when no icon is found.
			IServerWindowKind documentKindWindow = DXP.GlobalVars.Client.GetWindowKindByName(documentKind);
			var iconFilePath = IconFileImageExtractorHelper.FindFileImage(documentKindWindow?.GetIconName() ?? documentKind);
			if (!File.Exists(iconFilePath))
			{
				return string.Empty;
			}

			return iconFilePath;
		}

		/// <summary>
		/// Outside the viewer build every document needs confirmation; inside it, only documents of
		/// the text window-kind class do.
		/// </summary>
		private static bool NeedConfirmSavingViewer(string documentKind)
		{
			if (!DXP.Utils.IsMelnotroViewer())
			{
				return true;
			}

			IServerWindowKind windowKind = DXP.GlobalVars.Client?.GetWindowKindByName(documentKind);

			// kind of workaround, but currently for viewer IsOfWindowKindClass is ambiguous
			if (windowKind != null && windowKind.IsOfWindowKindClass("TextDocument"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reserved device names give "UNKNOWN" at once. Otherwise the client's kind is kept unless
		/// it starts with UNKNOWN or is TEXT without a CAM or ODB subkind. With checkImporters,
		/// later checks override earlier ones: Specctra, then the importer manager, then .DDB or
		/// .DBC, then the PCAD netlist test. Without it, only the extension list is consulted, and
		/// a match gives ImporterFile.
		/// </summary>
		public static string GetDocumentKindFromFullPath(string path, bool checkImporters = true)
		{
			if (IsReservedWindowsFileName(path))
			{
				return "UNKNOWN";
			}

			string subKind = string.Empty;
			string documentKind = DXP.GlobalVars.Client?.GetDocumentKindFromDocumentPathEx(path, ref subKind) ?? string.Empty;
			if (documentKind.StartsWith("UNKNOWN") || ((documentKind.Equals("TEXT") && !IsFileACAMTextDocumentKind(documentKind, subKind))))
			{
				// Upper-cased to match the upper-case lists; a path without an extension gives an
				// empty string, which matches no entry.
				string fileExtension = Path.GetExtension(path).ToUpper();
				if (checkImporters)
				{
					IPCB_SpecctraDSNFile specctraInterface = GetServer<IPCB_SpecctraDSNFile>("SpecctraIF");
					if (specctraInterface != null && specctraInterface.IsValidSpecctraDSNFile(path))
					{
						documentKind = "Specctra_DSN";
					}

					IImporterManager_ServerInterface serverImporterManager = GetServer<IImporterManager_ServerInterface>("ImporterManager");
					string documentKindForDocument = serverImporterManager?.GetDocKindForDocument(path) ?? string.Empty;

					if (!string.IsNullOrEmpty(documentKindForDocument))
					{
						documentKind = documentKindForDocument;
					}

					if (fileExtension.Equals(".DDB")) //NOI18N
					{
						documentKind = "DDB";
					}
					else if (fileExtension.Equals(".DBC")) //NOI18N
					{
						documentKind = "ORCAD7_CIS";
					}

					if (netlistExtensions.Contains(fileExtension) && IsPCADASCII16Netlist(path))
					{
						documentKind = "PCAD16_NETLIST";
					}
				}
				else
				{
					// The optimization of the "Dialog Speedup"
					if (importerExtensions.Contains(fileExtension))
					{
						documentKind = "ImporterFile";
					}
				}
			}

			return documentKind;
		}

		private static bool IsReservedWindowsFileName(string path)
		{
			// The whole path is upper-cased and compared, so only a bare name such as "con" or
			// "com3" matches, and a name inside a folder does not.
			string pathName = path.ToUpper();
			if (reservedNames.Contains(pathName))
			{
				return true;
			}

			if (pathName.Length == 4)
			{
				if (pathName.StartsWith("COM") || pathName.StartsWith("LPT"))
				{
					if (Char.IsDigit(pathName[3]))
					{
						return true;
					}
				}
			}

			return false;
		}

		private static bool IsFileACAMTextDocumentKind(string kind, string subKind)
		{
			return kind.Equals("TEXT") && (subKind.Equals("CAM_TEXT") || subKind.Equals("ODB_TEXT"));
		}

		/// <summary>
		/// Returns the module only when the server is registered and its module is either already
		/// of type T or it starts. When the module is already loaded as T it is returned as is.
		/// </summary>
		private static T GetServer<T>(string serverName) where T : class
		{
			// The module is fetched again after StartServer, and the as-cast yields null if it is
			// still not a T.
			if (DXP.GlobalVars.Client != null && DXP.GlobalVars.Client.GetServerRecordByName(serverName) != null
				&& ((DXP.GlobalVars.Client.GetServerModuleByName(serverName) is T)
					|| DXP.GlobalVars.Client.StartServer(serverName)))
			{
				return DXP.GlobalVars.Client.GetServerModuleByName(serverName) as T;
			}

			return null;
		}

		/// <summary>
		/// The importer's ASCII file object is destroyed after the type check, whether or not it
		/// matched.
		/// </summary>
		private static bool IsPCADASCII16Netlist(string path)
		{
			bool isPCAD16Netlist = false;

			IPCADImporter_ServerInterface pcadImporter = GetServer<IPCADImporter_ServerInterface>("LoadPCADPCB");
			if (pcadImporter != null)
			{
				IPCADImporter_AsciiFile pcadAsciiFile = pcadImporter.ConstructAsciiFile(path);
				if (pcadAsciiFile != null && pcadAsciiFile.Get_FileType() == TAsciiFileType.PCAD_ASCII_X2PCBNETLIST)
				{
					isPCAD16Netlist = true;
				}

				pcadImporter.DestroyAsciiFile(ref pcadAsciiFile);
			}

			return isPCAD16Netlist;
		}

		/// <summary>
		/// Name preference: the vault revision display name for documents edited without a file,
		/// then the open document's display name, then the file name taken from the path.
		/// </summary>
		private static string GetDocumentNameByPath(string path)
		{
			string documentGuid;
			string revId;
			if (DXP.Edms.GetDocumentFileLessEditingGUIDs(path, out documentGuid, out revId))
			{
				var revision = new VaultHelperService().GetItemRevisionByGuid(documentGuid, revId);
				string revisionDispalyName = DXP.Utils.GetRevisionDisplayName(revision, false);
				if (!string.IsNullOrEmpty(revisionDispalyName))
				{
					return revisionDispalyName;
				}
			}

			var document = DXP.GlobalVars.Client?.GetDocumentByPath(path) as IServerDocument2;
			if (document != null && !string.IsNullOrEmpty(document.GetDisplayName()))
			{
				return document.GetDisplayName();
			}

			return Path.GetFileName(path);
		}

		/// <summary>
		/// Only a path to an existing file is shown; a null, empty or missing path gives an empty
		/// string.
		/// </summary>
		private static string GetDisplayStringForFullPath(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				if (File.Exists(path))
				{
					return path;
				}
			}

			return string.Empty;
		}
	}
}
