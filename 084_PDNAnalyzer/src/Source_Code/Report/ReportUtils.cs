/*
 * Static helpers for report generation. They extract and replace marker strings in template text,
 * format board coordinates as plain numbers, and call shell32 to open Explorer with a file
 * selected. They also unpack a zipped report template into a solver results folder under a free
 * folder name, and hash network and layer names into the ids HyperlinksHelper appends to markers
 * and links.
 */
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;
using PDNA.Services;
using System;
using EDP;

using PDNA.Common;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using PDNA;

namespace PDNAnalyzer.Source_Code.Report
{
    public static class ReportUtils
    {

        [DllImport("shell32.dll", SetLastError = true)]
        public static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint cidl,
           [In, MarshalAs(UnmanagedType.LPArray)]
                IntPtr[] apidl,
           uint dwflags);

        [DllImport("shell32.dll", SetLastError = true)]
        public static extern void SHParseDisplayName([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr bindingContext, [Out] out IntPtr pidl, uint sfgaoIn, [Out] out uint psfgaoOut);

        /// <summary>
        /// Throws if either marker is missing, because suppressExceptions is false.
        /// </summary>
        public static string ExtractSignedPart(ref string baseStr, string signatureStart, string signatureEnd)
        {
            int index;
            return ExtractSignedPart(ref baseStr, signatureStart, signatureEnd, out index);
        }

        /// <summary>
        /// Both markers are searched from the start of the string, and the span runs from the first
        /// start marker through the last character of the first end marker. Example: baseStr
        /// "aSxyEb" with "S" and "E" gives startIndex 1 and endIndex 4, returns "SxyE", leaves
        /// baseStr "ab" and sets index to 1. suppressExceptions only turns a missing start marker
        /// into a null return; a missing end marker still throws.
        /// </summary>
        public static string ExtractSignedPart(ref string baseStr, string signatureStart, string signatureEnd, out int index, bool suppressExceptions = false)
        {
            index = -1;
            int startIndex = baseStr.IndexOf(signatureStart);
            if (startIndex == -1)
            {
                if (! suppressExceptions)
                    throw new Exception("Can not find signature [" + signatureStart + "]");
                else
                    return null;
            }
            int endIndex = baseStr.IndexOf(signatureEnd);
            if (endIndex == -1)
                throw new Exception("Can not find signature [" + signatureEnd + "]");
            // Moves endIndex from the first character of the end marker to its last, so the
            // removed span includes the whole marker.
            endIndex += signatureEnd.Length - 1;
            if (endIndex < startIndex)
                throw new Exception("Error signature [" + signatureEnd + "] finding");

            string extractedStr = baseStr.Substring(startIndex, endIndex - startIndex + 1);
            baseStr = baseStr.Remove(startIndex, endIndex - startIndex + 1);
            index = startIndex;

            return extractedStr;
        }

        public static void ReplaceSignature(ref string baseStr, string signature, string replaceTo)
        {
            baseStr = baseStr.Replace(signature, replaceTo);
        }

        /// <summary>
        /// The unit only selects the EDP formatter. With extractUnitName, ExtractNums strips the
        /// result down to number characters.
        /// </summary>
        public static string ValueToUnitStr(int value, PCB.TUnit displayUnits, bool extractUnitName = true)
        {
            string valueStr;
            if (displayUnits == PCB.TUnit.eMIL)
            {
                valueStr = EDP.Utils.CoordToMilStr(value);
                if(extractUnitName)
                    valueStr = ExtractNums(valueStr);
            }
            else
            {
                valueStr = EDP.Utils.CoordToMMStr(value);
                if (extractUnitName)
                    valueStr = ExtractNums(valueStr);
            }
            return valueStr;
        }

        private static HashSet<char> availNUmChars = new HashSet<char> {'0','1','2','3','4','5','6','7','8','9','0',',', '.', '-'};
        /// <summary>
        /// Keeps digits, ',', '.' and '-' in their original order and drops everything else.
        /// Example: "-3,2 mil" gives "-3,2".
        /// </summary>
        public static string ExtractNums(string str)
        {
            string result = "";
            for (int i = 0; i < str.Length; ++i)
            {
                char nextChar = str[i];
                if (availNUmChars.Contains(nextChar))
                {
                    result += nextChar;
                }
            }
            return result;
        }

        public static void OpenFolderAndSelectItem(string fullFilePath)
        {
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fullFilePath));
            string file = System.IO.Path.GetFileName(fullFilePath);
            OpenFolderAndSelectItem(folder, file);
        }

        /// <summary>
        /// If the folder does not parse to a PIDL, nothing is opened. If only the file fails to
        /// parse, the folder opens with an empty selection. Both PIDLs are freed with FreeCoTaskMem
        /// after the shell call.
        /// </summary>
        public static void OpenFolderAndSelectItem(string folderPath, string file)
        { 
            IntPtr pidlFolder; uint sfgao;
            SHParseDisplayName(folderPath, IntPtr.Zero, out pidlFolder, 0, out sfgao);
            if (pidlFolder == IntPtr.Zero) return;

            IntPtr pidlFile;
            SHParseDisplayName(Path.Combine(folderPath, file), IntPtr.Zero, out pidlFile, 0, out sfgao);

            IntPtr[] apidl = pidlFile == IntPtr.Zero ? new IntPtr[0] : new IntPtr[] { pidlFile };
            SHOpenFolderAndSelectItems(pidlFolder, (uint)apidl.Length, apidl, 0);

            Marshal.FreeCoTaskMem(pidlFolder);
            if (pidlFile != IntPtr.Zero)
                Marshal.FreeCoTaskMem(pidlFile);
        }

        private const string MainReportFileExtension = ".html"; 
        public static string ExtractTemplateArchive(string setSolverResultsFolder, ref string reportName, byte[] reportArchive)
        {
            string pathToReport = null;
            string reportFolderPath = null;

            using (var filestream = new MemoryStream(reportArchive))
            {
                ZipArchive archive = new ZipArchive(filestream, ZipArchiveMode.Read);

                foreach (var archiveItem in archive.Entries)
                {
                    // Entry names are joined with '/'. The last entry with a ".html" extension
                    // becomes the report path.
                    string unpackedItemFullpath  = setSolverResultsFolder + @"/" + archiveItem.FullName;

                    if (Path.GetExtension(unpackedItemFullpath) == MainReportFileExtension)
                    {
                        pathToReport = unpackedItemFullpath;
                    }

                    if (string.IsNullOrEmpty(reportFolderPath))
                    {
                        // Taken from the first entry only, as the text before its first '/'. An
                        // entry name without '/' makes IndexOf return -1, and Substring throws.
                        reportFolderPath = archiveItem.FullName.Substring(0, archiveItem.FullName.IndexOf('/'));
                    }

                    // Removes existing files or folders at each entry's target path, so
                    // ExtractToDirectory does not fail on existing files.
                    if (System.IO.File.Exists(unpackedItemFullpath))
                    {
                        File.Delete(unpackedItemFullpath);
                    }
                    if (System.IO.Directory.Exists(unpackedItemFullpath))
                    {
                        Directory.Delete(unpackedItemFullpath, true);
                    }  
                }
                
                archive.ExtractToDirectory(setSolverResultsFolder);
                archive.Dispose();
            }

            if (string.IsNullOrEmpty(pathToReport))
                return null;


            //rename folder with a report if required
            if (!System.IO.Directory.Exists(setSolverResultsFolder + @"/" + reportFolderPath))
                return null;
            var reportFolderInfo = new System.IO.DirectoryInfo(setSolverResultsFolder + @"/" + reportFolderPath);
            
            var baseReportName = reportName;
            var newReportFolderPath = setSolverResultsFolder + @"/" + reportName;
            // Finds a free folder name: reportName first, then reportName_(0), reportName_(1) and
            // so on. The name chosen is written back through the ref parameter.
            int deptPathIndex = 0;
            while (System.IO.Directory.Exists(newReportFolderPath))
            {
                reportName = baseReportName + "_(" + (deptPathIndex++).ToString() + ")";
                newReportFolderPath = setSolverResultsFolder + @"/" + reportName;
            }

            reportFolderInfo.MoveTo(newReportFolderPath);

            // Rewrites the report path so it points into the renamed folder.
            pathToReport = pathToReport.Replace(setSolverResultsFolder + @"/" + reportFolderPath, setSolverResultsFolder + @"/" + reportName);
                
            return pathToReport;
        }

        /// <summary>
        /// Hashes the name wrapped in a fixed prefix and suffix, then removes every '=' and '/'.
        /// Networks with equal names get equal ids.
        /// </summary>
        public static string GetNetworkStringID(NetworkModel network)
        {
            return StringUtils.CalculateMD5Hash(NetworkHashAdditionalFix + "_" + network.Name + "_" + NetworkHashAdditionalFix).Replace(@"=", "").Replace(@"/", "");
        }

        const string NetworkHashAdditionalFix = "networkhashstr";
        const string LayerHashAdditionalFix = "layerhashstr";

        /// <summary>
        /// Uses DisplayedName plus Info.LayerName, or the display name alone when Info is null.
        /// Unlike the network id, only '=' is removed here.
        /// </summary>
        public static string GetLayerStringID(LayerObject layer)
        {
            string layername = layer.DisplayedName + (layer.Info == null? "": layer.Info.LayerName);
            return StringUtils.CalculateMD5Hash(LayerHashAdditionalFix + "_" + layername + "_" + LayerHashAdditionalFix).Replace(@"=", "");
        }
    }
}
