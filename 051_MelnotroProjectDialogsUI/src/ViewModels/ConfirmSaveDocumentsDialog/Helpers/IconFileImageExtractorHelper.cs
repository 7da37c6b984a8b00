/*
 * Finds icon image files for a name by probing fixed application folders and plugin subfolders,
 * trying a vector image, then a DPI-scaled name, then the plain name. Folder paths and the
 * partitioned-install flag are read once in the static constructor from the client API, so that
 * API must be available when the class is first used. Each probe tries the partitioned .bmp
 * folders first, then the known folders, then every plugin's subfolders, and returns the first
 * existing file.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	public class IconFileImageExtractorHelper
	{
		private const string ExtPreferable = ".png";

		private const string ExtClassic = ".bmp";

		private const string VectorExt = ".svg";

		private const string DocumentImagesPluginFolder = "DocumentImages";

		private const string ButtonsPluginFolder = "Buttons";

		private const string HelpImagesPluginFolder = @"Help\Images";

		private const string PrefFolderIniFile = @"System\PrefFolder.ini";

		private static bool isInstallationPartitioned;

		/// <summary>
		/// Maps each location to a full folder path; IlPlugins maps to the extensions root itself.
		/// </summary>
		private static Dictionary<ImageLocations, string> knownIconFolderPaths;

		/// <summary>
		/// Relative subfolder names probed inside every plugin folder; IlRoot and IlPlugins have no
		/// entry here.
		/// </summary>
		private static Dictionary<ImageLocations, string> pluginIconFolderPaths;

		private static Dictionary<DpiScaling, string> dpiScalingSuffixes = new Dictionary<DpiScaling, string>
		{
			{ DpiScaling.DpiNormal, "" },
			{ DpiScaling.DpiScale2, "_x2" },
		};

		/// <summary>
		/// Used when callers pass no locations; IlHelp is left out, so help images are found only
		/// when they are asked for.
		/// </summary>
		private static ImageLocations[] defaultLocations = new[]
		{
			ImageLocations.IlRoot, ImageLocations.IlButtons, ImageLocations.IlDocImages, ImageLocations.IlPlugins,
		};

		private static string[] bmpFolders;

		/// <summary>
		/// Overwritten on every FindFileImage call from the current DPI.
		/// </summary>
		private static DpiScaling scaling;

		static IconFileImageExtractorHelper()
		{
			bmpFolders = GetPartitionedFolders();
			isInstallationPartitioned = GetIsInstallationPartitioned();
			knownIconFolderPaths = GetKnownFolderPaths();
			pluginIconFolderPaths = GetPluginFolderPaths();
		}

		/// <summary>
		/// For example, "Pcb" at 2x scale tries "Pcb.svg", then "Pcb_x2", then "Pcb". Each try but
		/// the vector one ends in .png or .bmp, except on partitioned installs, where .bmp is tried
		/// first.
		/// </summary>
		public static string FindFileImage(string fileName, ImageLocations[] locations = null)
		{
			// Null, empty or whitespace names give an empty string. The scaled name is tried only
			// when scaling is not normal, because at normal scale its suffix is empty and it would
			// equal the plain name.
			if (!string.IsNullOrWhiteSpace(fileName))
			{
				string foundFileName = fileName;
				locations = locations ?? defaultLocations;

				string withoutExtension = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
				scaling = DpiScalingHelper.GetDpiScaling();
				string filenameWithScale = withoutExtension + dpiScalingSuffixes[scaling] + Path.GetExtension(fileName);

				// Short-circuiting means the first hit wins, and foundFileName holds the path from
				// that successful probe.
				if (CheckFileName(withoutExtension + VectorExt, locations, out foundFileName)
					|| ((scaling != DpiScaling.DpiNormal) && CheckFileName(filenameWithScale, locations, out foundFileName))
						|| CheckFileName(fileName, locations, out foundFileName))
				{
					return foundFileName;
				}
			}

			return string.Empty;
		}

		private static string[] GetPartitionedFolders()
		{
			return new string[]
			{
				DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystemButtons(),
				DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystemDocumentImages(),
			};
		}

		private static Dictionary<ImageLocations, string> GetKnownFolderPaths()
		{
			return new Dictionary<ImageLocations, string>
			{
				{ ImageLocations.IlDocImages, DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystemDocumentImages() },
				{ ImageLocations.IlButtons, DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystemButtons() },
				{ ImageLocations.IlRoot, DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystem() },
				{ ImageLocations.IlHelp, DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroHelp() },
				{ ImageLocations.IlPlugins, DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroExtensions() },
			};
		}

		private static Dictionary<ImageLocations, string> GetPluginFolderPaths()
		{
			return new Dictionary<ImageLocations, string>
			{
				{ ImageLocations.IlDocImages, DocumentImagesPluginFolder },
				{ ImageLocations.IlButtons, ButtonsPluginFolder },
				{ ImageLocations.IlHelp, HelpImagesPluginFolder },
			};
		}

		/// <summary>
		/// A vector name is probed as it is; else a .png wins over a .bmp of the same name.
		/// </summary>
		private static bool CheckWithAllExtensions(string fileNameOnly, out string foundFileName)
		{
			foundFileName = fileNameOnly;
			if (Path.GetExtension(fileNameOnly) == VectorExt)
			{
				return FileSystemService.IsFileExists(fileNameOnly);
			}
			else if (FileSystemService.IsFileExists(fileNameOnly + ExtPreferable))
			{
				foundFileName = fileNameOnly + ExtPreferable;
				return true;
			}
			else if (FileSystemService.IsFileExists(fileNameOnly + ExtClassic))
			{
				foundFileName = fileNameOnly + ExtClassic;
				return true;
			}

			return false;
		}

		private static bool CheckFileName(string fileNameToTry, ImageLocations[] locations, out string foundFileName)
		{
			// Only the file-name part is kept, so any folder in the requested name is ignored and
			// the name is looked up in the configured folders.
			string filenameOnly = Path.GetFileName(fileNameToTry);

			// On partitioned installs, the two system bitmap folders are tried first, with .bmp
			// appended to the name as given.
			if (isInstallationPartitioned)
			{
				foreach (string folderPathBitmap in bmpFolders)
				{
					foundFileName = Path.Combine(folderPathBitmap, filenameOnly) + ExtClassic;
					if (FileSystemService.IsFileExists(foundFileName))
					{
						return true;
					}
				}
			}

			foreach (var kvp in knownIconFolderPaths)
			{
				if (locations.Contains(kvp.Key)
					&& CheckWithAllExtensions(Path.Combine(kvp.Value, filenameOnly), out foundFileName))
				{
					return true;
				}
			}

			// Plugin folders are listed again on each probe, one level deep; a missing extensions
			// folder gives no plugins rather than an error.
			if (locations.Contains(ImageLocations.IlPlugins))
			{
				foreach (var pluginFolder in FileSystemService.GetChildFolders(DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroExtensions(), false))
				{
					foreach (var kvp in pluginIconFolderPaths)
					{
						if (locations.Contains(kvp.Key) && CheckWithAllExtensions(Path.Combine(pluginFolder, kvp.Value, filenameOnly), out foundFileName))
						{
							return true;
						}
					}
				}
			}

			// Cleared on failure so that no path from the last probe is returned.
			foundFileName = string.Empty;
			return false;
		}

		/// <summary>
		/// A preference ini file under the system folder marks a partitioned installation.
		/// </summary>
		private static bool GetIsInstallationPartitioned()
		{
			return FileSystemService.IsFileExists(Path.Combine(DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroSystem(), PrefFolderIniFile));
		}
	}
}
