/*
 * Static file-system helpers: folder listing that accepts file-scheme URIs and returns nothing on
 * access or lookup errors, existence checks limited to rooted paths, and a recursive directory
 * copy.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	public static class FileSystemService
	{
		public static string CreateDirectory(string folderPath)
		{
			return Directory.CreateDirectory(folderPath).FullName;
		}

		/// <summary>
		/// A missing, too long or inaccessible folder gives an empty sequence instead of an
		/// exception; other exceptions, such as an invalid path argument, still propagate.
		/// </summary>
		public static IEnumerable<string> GetChildFolders(string path, bool recursive)
		{
			try
			{
				string pathWithoutScheme = GetPathWithoutScheme(path);
				SearchOption option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				return Directory.GetDirectories(WithSlash(pathWithoutScheme), "*", option);
			}
			catch (DirectoryNotFoundException)
			{
				return Enumerable.Empty<string>();
			}
			catch (PathTooLongException)
			{
				return Enumerable.Empty<string>();
			}
			catch (System.Security.SecurityException)
			{
				return Enumerable.Empty<string>();
			}
			catch (UnauthorizedAccessException)
			{
				return Enumerable.Empty<string>();
			}
		}

		/// <summary>
		/// Returns the input unchanged when it can't be parsed or is an absolute URI of another
		/// scheme. An absolute file URI becomes its local path, so "C:\Data" stays "C:\Data", and a
		/// relative one keeps its original text.
		/// </summary>
		public static string GetPathWithoutScheme(string path)
		{
			Uri uri;
			if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri) || (uri.IsAbsoluteUri && uri.Scheme != Uri.UriSchemeFile))
			{
				return path;
			}

			return uri.IsAbsoluteUri ? uri.LocalPath : uri.OriginalString;
		}

		public static bool IsFileExists(string path)
		{
			// Relative paths always give false, so the result never depends on the current
			// directory.
			return Path.IsPathRooted(path) && File.Exists(path);
		}

		/// <summary>
		/// Copies the file to the destination path.
		/// </summary>
		public static void CopyFile(string sourceFilePath, string destinationFilePath, bool overwrite)
		{
			File.Copy(sourceFilePath, destinationFilePath, overwrite);
		}

		/// <summary>
		/// Creates the destination first, copies files with overwrite, and only then descends into
		/// subfolders. The callback runs before each file copy with the source and target paths.
		/// </summary>
		public static void CopyDirectory(DirectoryInfo source, string destination,
			bool recursive = true, Action<string, string> fileCopied = null)
		{
			CreateDirectory(destination);

			foreach (FileInfo fileInfo in source.GetFiles())
			{
				string newPath = Path.Combine(destination, fileInfo.Name);
				if (fileCopied != null)
				{
					fileCopied(fileInfo.FullName, newPath);
				}

				CopyFile(fileInfo.FullName, newPath, true);
			}

			if (recursive)
			{
				foreach (DirectoryInfo dirInfo in source.GetDirectories())
				{
					string fullName = new DirectoryInfo(Path.Combine(destination, dirInfo.Name)).FullName;
					CopyDirectory(dirInfo, fullName, true, fileCopied);
				}
			}
		}

		public static string WithSlash(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			// Appends a backslash only when it is absent: "C:\Data" becomes "C:\Data\", and
			// "C:\Data\" stays as it is.
			return path.EndsWith(@"\") ? path : path + @"\";
		}
	}
}
