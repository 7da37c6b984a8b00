/*
 * Collects shared utility constants: build-macro names with their $( ) forms, file share and
 * access mode bits, file error numbers, URL schemes, path delimiters, preference and registry key
 * texts, software platform codes, and two read-only enum-to-string maps. The const values are
 * copied into dependent assemblies at build time, so changing one needs those rebuilt. The two
 * dictionaries are static readonly and resolved at run time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Rt_Util
{
    public class Consts
    {
        public const string cMelnotro = @"Melnotro";
        public const int cHotKey_NoKey = -1;
        public const int WM_ActivatedByMouse = 3031;
        public const int UM_DELAYDESTROY = 3032;
        public const string psOUTDIR = @"OUTDIR";
        /// <summary>
        /// Each macro form wraps its name in $( ), so psOUTDIRmacro is $(OUTDIR). Note that
        /// psLIBPATHmacro gives $(LIBRARY_PATH), not $(LIBPATH).
        /// </summary>
        public const string psOUTDIRmacro = @"$(" + psOUTDIR + @")";
        public const string psPROJDIR = @"PROJDIR";
        public const string psPROJDIRmacro = @"$(" + psPROJDIR + @")";
        public const string psPRODDIR = @"PRODDIR";
        public const string psPRODDIRmacro = @"$(" + psPRODDIR + @")";
        public const string psPROJ = @"PROJ";
        public const string psPROJmacro = @"$(" + psPROJ + @")";
        public const string psExe = @"EXE";
        public const string psExeMacro = @"$(" + psExe + @")";
        public const string psMAKEFILE = @"MAKEFILE";
        public const string psMAKEFILEmacro = @"$(" + psMAKEFILE + @")";
        public const string psSWPLATFORM = @"SWPLATFORM";
        public const string psSWPLATFORMmacro = @"$(" + psSWPLATFORM + @")";
        public const string psLIBPATH = @"LIBRARY_PATH";
        public const string psLIBPATHmacro = @"$(" + psLIBPATH + @")";
        /// <summary>
        /// Named bool values to pass as a case-sensitivity argument: CaseSensitive is true and
        /// CaseInSensitive is false.
        /// </summary>
        public const bool CaseSensitive = true;
        public const bool CaseInSensitive = false;

        /// <summary>
        /// 48 is the ASCII code of '0', so subtracting it turns a digit character into its value:
        /// '7' (55) - 48 = 7.
        /// </summary>
        public const int OrdNumOfZero = 48;

        /// <summary>
        /// The default thumbnail is 96 by 72, a 4:3 ratio built from multiples of 24.
        /// </summary>
        public const int cDefThumbnailSizeX = 4*24;
        public const int cDefThumbnailSizeY = 3*24;
        public const char StringDelimiter = '\'';

        /// <summary>
        /// The share modes occupy bits 4 to 6 and the access modes bits 0 to 1, so one of each ORs
        /// together without overlap: cm_Share_DenyW | cm_Access_ReadWrite = 0x22. The share modes
        /// are values rather than single bits (DenyR 0x30 = 0x10|0x20), so two share modes must not
        /// be ORed together.
        /// </summary>
        public const int cm_Share_Compat = 0x0000; // DOS compatibility mode
        public const int cm_Share_DenyRW = 0x0010; // Deny read/write mode
        public const int cm_Share_DenyW = 0x0020; // Deny write mode
        public const int cm_Share_DenyR = 0x0030; // Deny read mode
        public const int cm_Share_DenyN = 0x0040; // Deny none mode
        public const int cm_Access_ReadOnly = 0;
        public const int cm_Access_WriteOnly = 1;
        public const int cm_Access_ReadWrite = 2;
        public const int cm_NoInheritance = 0x80; // No inheritance

        /// <summary>
        /// Zero means no error; numbers 6 to 11 have no constant here.
        /// </summary>
        public const int fe_NoAccessError = 0;
        public const int fe_FunctionInvalid = 1; // Invalid function number.
        public const int fe_FileNotFound = 2; // File not found.
        public const int fe_PathNotFoundOrFileDoesntExist = 3; // Path not found.
        public const int fe_NoHandleIsAvalible = 4; // Too many open files.
        public const int fe_AccessIsDenied = 5; // Access denied.
        public const int fe_FileAccessCodeInvalid = 12; // Invalid access code.

        public const string FileExtension_Temp = @"$$$";
        /// <summary>
        /// Backslash for Windows paths; cUnixPathDelimiter below is the forward-slash counterpart.
        /// </summary>
        public const char cPathSeparator = '\\';
        public const char cURLEncodeDelimiter = '%';
        public const string cHTTP = @"http";
        public const string cHTTPS = @"https";
        public const string cFTP = @"ftp";
        public const string cFILE = @"file";
        public const string cDSFFolder = @"dsf";

        public const string cPrefLocationSection = "Preference Location";

        public const string C_SHADOW_FILENAME_PREFIX = @"$H-ADO-W-$.";

        /// <summary>
        /// A read-only map from TPaintColorMode to its name; indexing a mode without an entry
        /// throws KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPaintColorMode, string> cPaintColorModes = new ReadOnlyDictionary<TPaintColorMode, string>(
            new Dictionary<TPaintColorMode, string>
                {
                    {
                        TPaintColorMode.ePaintColorMode_FullColor, @"FullColor"
                    },
                    {
                        TPaintColorMode.ePaintColorMode_GrayScale, @"GrayScale"
                    },
                    {
                        TPaintColorMode.ePaintColorMode_Monochrome, @"Monochrome"
                    },
                    {
                        TPaintColorMode.ePaintColorMode_MonochromeBackground, @"MonochromeBackground"
                    }
                }
            );
        //--------------------------------------------------------------
        // Software Platforms
        public const string cSWPRelease10_1 = @"AD13";
        public const string cSWPRelease10 = @"R10";
        public const string cSWPSummer09 = @"S09";
        public const string cSWPUnknown = @"Unknown";
        /// <summary>
        /// cSWPLatest is an alias of cSWPRelease10_1 (AD13), so moving it to a newer platform means
        /// pointing it at another constant.
        /// </summary>
        public const string cSWPLatest = cSWPRelease10_1;

        public const string kACTELPathKey = @"Path";
        public const string kACTELDesignerPathKey = @"Designer Path";
        public const string kBINDirectory = @"bin";
        /// <summary>
        /// kADMDirectory ends with a backslash but kBINDirectory does not, so code joining them to
        /// a path must treat them differently.
        /// </summary>
        public const string kADMDirectory = @"adm\";
        public const string kDESIGNERProduct = @"Designer";
        public const string kActelInstallFile = @"install.def";

        public const string kRegistryPath = @"\Software\Actel\Libero";
        public const string cMelnotroSystemFolder = @"System\Installation";
        public const string cMelnotroProductFile = "MelnotroInstallation.Ini";

        public const string cPrefIdentHeader_Version = "Version";
        public const string cPrefIdentHeader_RegistrySection = "RegistrySection";
        public const string cMelnotroBuildsKey = @"\Software\Melnotro\Builds";
        public const string cPrefIdentHeader_PrevBuild = "Build";
        public const string cPrefIdentHeader_PrevFullBuild = "FullBuild";
        public const string cPrefIdentHeader_PrevInstalled = "Installed";
        public const string cPrefIdentHeader_PrevBeta = "Beta";
        public const string cPrefIdentHeader_PrevName = "Name";
        public const string cPrefIdentHeader_PrevDisplayName = "Display Name";
        public const string cPrefIdentHeader_PrevAppLoc = "Application";
        public const string cPrefIdentHeader_PrevSecLoc = "Security";
        public const string cPrefIdentHeader_PrevReleaseDate = "ReleaseDate";
        public const string cPrefIdentHeader_DocumentsInstallPath = "DocumentsInstallPath";
        public const string cPrefIdentHeader_ProgramsInstallPath = "ProgramsInstallPath";
        public const string cPrefIdentHeader_NewInstaller = "NewInstaller";
        public const string cPrefIdentHeader_InstallationInProgress = "InstallationInProgress";
        public const string cPrefIdentHeader_UniqueID = "UniqueID";

        public const string cExtensionHRID_Embedded = "Embedded";

        public const char cUnixPathDelimiter = '/';

        /// <summary>
        /// A read-only map of six TMeasureUnit values to their unit suffixes; looking up a unit not
        /// listed throws KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<TMeasureUnit, string> cMeasureUnitSuffixes
            = new ReadOnlyDictionary<TMeasureUnit, string>(
                new Dictionary<TMeasureUnit, string>
                    {
                        {
                            TMeasureUnit.cUnitMil, @"mil"
                        },
                        {
                            TMeasureUnit.cUnitMM, @"mm"
                        },
                        {
                            TMeasureUnit.cUnitIN, @"in"
                        },
                        {
                            TMeasureUnit.cUnitCM, @"cm"
                        },
                        {
                            TMeasureUnit.cUnitDXP, @"dxp"
                        },
                        {
                            TMeasureUnit.cUnitM, @"m"
                        }
                    }
            );

        public const string cADTempFileNamePrefix = @"Qjz";

        public const char cStringArrayDelimiter = ';';
       }
}
