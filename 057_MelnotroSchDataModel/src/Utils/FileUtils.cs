/*
 * Helpers for file-name text and for finding a file on disk. Three of them work on the string
 * alone: they swap characters barred from file names for underscores, cut off an extension and add
 * a trailing separator. FindFileAnyWhere gets the client API from the IoC container and has
 * ExistAnyWhere try a fixed series of folders. If the first pass finds nothing, it retries with
 * the bare file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using RT_ClientServerInterface;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class FileUtils
    {
        
        /// <summary>
        /// Each of : / \ &gt; &lt; | ? " * becomes '_' and every other character stays, so the
        /// length never changes: "a:b?.txt" gives "a_b_.txt". Null or empty input comes back
        /// unchanged.
        /// </summary>
        public static string RemoveBadCharactersFromFileName(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            char[] chars = s.ToCharArray();
            for (int i = 0; i < s.Length; i++)
            {
                if (((IEnumerable<char>) @":/\><|?""*").Contains(chars[i]))
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        
        /// <summary>
        /// Drops the last dot and everything after it but keeps the directory part.
        /// "C:\dir\file.tar.gz" gives "C:\dir\file.tar", while "C:\dir.v2\file" comes back
        /// unchanged. Null or empty input is returned as is.
        /// </summary>
        public static string GetFullFileNameWithoutExtension(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            // Only a dot after the last directory separator counts, so a dot in a folder name
            // is ignored when the file itself has no extension.
            int extensionDotIndex = path.LastIndexOf('.');
            if (extensionDotIndex == -1 || extensionDotIndex < path.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }))
            {
                return path;
            }
            return path.Substring(0, extensionDotIndex);
        }

        /// <summary>
        /// Trims trailing whitespace, then adds a separator unless the path already ends in either
        /// kind. The added one is the alternate separator if the path contains it anywhere, else
        /// the platform separator. On Windows "C:/a " becomes "C:/a/", and an empty string becomes
        /// "\".
        /// </summary>
        public static string PathAddBackslash(string path)
        {
            bool PathEndsWithDirectorySeparator()
            {
                if (path.Length == 0)
                {
                    return false;
                }
                char c = path[path.Length - 1];
                return c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar;
            }

            char GetDirectorySeparatorUsedInPath()
            {
                return !path.Contains(Path.AltDirectorySeparatorChar) ? Path.DirectorySeparatorChar : Path.AltDirectorySeparatorChar;
            }
            if (path == null)
            {
                throw new ArgumentNullException(@"path");
            }
            path = path.TrimEnd();
            if (PathEndsWithDirectorySeparator())
            {
                return path;
            }
            return path + GetDirectorySeparatorUsedInPath().ToString();
        }


        /// <summary>
        /// Returns false without searching when no client is registered. On success path holds the
        /// existing location; otherwise it holds the last candidate tried.
        /// </summary>
        public static bool FindFileAnyWhere(ref string path)
        {
            IClientAPI_Interface clientApi = IoCProvider.ResolveOptional<IClient>()?.GetClientAPI();
            if (clientApi == null)
            {
                return false;
            }
            if (!ExistAnyWhere(ref path, clientApi))
            {
                // After a failed pass path holds the last candidate, so it is reduced to a file
                // name and the whole series runs again.
                path = clientApi.ExtractWholeFileNameFromPath(path);
                ExistAnyWhere(ref path, clientApi);
            }
            return clientApi.ExistSpecific(path);
        }


        /// <summary>
        /// Stops at the first candidate that ExistSpecific accepts and leaves it in path. The order
        /// is: the path as given, its exe-name form, and the folder of the assembly defining
        /// IWirerManager. Then, with only the file name, it tries the application-data folder,
        /// Windows, System and Windows\command. Last, it joins each ';'-separated PATH entry with
        /// the original text.
        /// </summary>
        private static bool ExistAnyWhere(ref string path, IClientAPI_Interface clientApi)
        {
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            string text = path;
            path = clientApi.ConvertFileNameToExeFileName(text);
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            path = Path.GetDirectoryName(typeof(IWirerManager).Assembly.Location);
            if (!string.IsNullOrEmpty(path))
            {
                path = Path.Combine(path, text);
                if (clientApi.ExistSpecific(path))
                {
                    return true;
                }
            }
            string fileName = clientApi.ExtractWholeFileNameFromPath(text);
            path = Path.Combine(clientApi.SpecialFolder_MelnotroApplicationData(), fileName);
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), fileName);
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), fileName);
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "command", fileName);
            if (clientApi.ExistSpecific(path))
            {
                return true;
            }
            string environmentVariable = Environment.GetEnvironmentVariable("PATH");
            string[] pathFolders = environmentVariable?.Split(';');
            if (pathFolders != null)
            {
                foreach (string folderPath in pathFolders)
                {
                    path = Path.Combine(folderPath, text);
                    if (clientApi.ExistSpecific(path))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
