/*
 * Gathers version-control constants: a project file name, a folder caption, command message
 * numbers, SCC result codes, SVN access method names, status and special-string texts, four
 * read-only lookups keyed by TProviderType, and CloudVCS command numbers. The const members are
 * written into each assembly that reads them at build time, so changing one needs those assemblies
 * rebuilt. The static readonly dictionaries are read at run time instead. All four dictionaries
 * list the same seven TProviderType keys, so a provider looked up in one is found in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RT_VcsInterfaces
{
    public class Consts
    {
        public const string cSCCFileName = "asccprj.scc";
        public const string cOtherDriveFolder = "Copied Files From Other Drives";

        /// <summary>
        /// Three distinct command numbers; 1327 is not defined here, so a new one there would not
        /// clash with these.
        /// </summary>
        public const int CM_VCSGETSTATUS = 1325;
        public const int CM_VCSGETREVISIONS = 1326;
        public const int CM_VCSTERMINATE = 1328;

        /// <summary>
        /// The result codes split by sign: SCC_OK is 0, the SCC_I_ codes run from 1 to 7 and the
        /// SCC_E_ codes from -1 to -28. A test such as result &lt; 0 therefore picks out exactly
        /// the SCC_E_ group, and result &gt;= 0 covers success plus the informational codes.
        /// </summary>
        public const int SCC_I_PARTIALCOMMIT = 7;
        public const int SCC_I_FILEDIFFERS = 6;
        public const int SCC_I_RELOADFILE = 5;
        public const int SCC_I_FILENOTAFFECTED = 4;
        public const int SCC_I_PROJECTCREATED = 3;
        public const int SCC_I_OPERATIONCANCELED = 2;
        public const int SCC_I_ADV_SUPPORT = 1;
        public const int SCC_OK = 0;
        public const int SCC_E_INITIALIZEFAILED = -1;
        public const int SCC_E_UNKNOWNPROJECT = -2;
        public const int SCC_E_COULDNOTCREATEPROJECT = -3;
        public const int SCC_E_NOTCHECKEDOUT = -4;
        public const int SCC_E_ALREADYCHECKEDOUT = -5;
        public const int SCC_E_FILEISLOCKED = -6;
        public const int SCC_E_FILEOUTEXCLUSIVE = -7;
        public const int SCC_E_ACCESSFAILURE = -8;
        public const int SCC_E_CHECKINCONFLICT = -9;
        public const int SCC_E_FILEALREADYEXISTS = -10;
        public const int SCC_E_FILENOTCONTROLLED = -11;
        public const int SCC_E_FILEISCHECKEDOUT = -12;
        public const int SCC_E_NOSPECIFIEDVERSION = -13;
        public const int SCC_E_OPNOTSUPPORTED = -14;
        public const int SCC_E_NONSPECIFICERROR = -15;
        public const int SCC_E_OPNOTPERFORMED = -16;
        public const int SCC_E_TYPENOTSUPPORTED = -17;
        public const int SCC_E_VERIFYMERGE = -18;
        public const int SCC_E_FIXMERGE = -19;
        public const int SCC_E_SHELLFAILURE = -20;
        public const int SCC_E_INVALIDUSER = -21;
        public const int SCC_E_PROJECTALREADYOPEN = -22;
        public const int SCC_E_PROJSYNTAXERR = -23;
        public const int SCC_E_INVALIDFILEPATH = -24;
        public const int SCC_E_PROJNOTOPEN = -25;
        public const int SCC_E_NOTAUTHORIZED = -26;
        public const int SCC_E_FILESYNTAXERR = -27;
        public const int SCC_E_FILENOTEXIST = -28;

        /// <summary>
        /// These scheme strings have the same text as cFILE and cHTTP in Rt_Util.Consts but are
        /// separate constants, so editing one does not change the other.
        /// </summary>
        public const string cSVNMethod_File = "file";
        public const string cSVNMethod_Http = "http";
        public const string cSVNMethod_SVN = "svn";
        public const string cVCSStatusNotInVersionControl = "Not in version control";
        public const string cVCSStatusVersionControlDisabled = "Version control disabled";
        public const string CServerName_VersionControl = @"VersionControl";
        /// <summary>
        /// The Prj and Proj forms below are two distinct strings; neither is an alias of the other,
        /// so a lookup by one will not match the other.
        /// </summary>
        public const string cSpecialStringVersionControlRevNumber = @"VersionControl_RevNumber";
        public const string cSpecialStringVersionControlPrjFolderRevNumber = @"VersionControl_PrjFolderRevNumber";
        public const string cSpecialStringVersionControlProjFolderRevNumber = @"VersionControl_ProjFolderRevNumber";

        /// <summary>
        /// ReadOnlyDictionary wraps a private Dictionary, so callers cannot add or change entries.
        /// Indexing with a TProviderType that has no entry throws KeyNotFoundException, so a new
        /// provider value needs a row in each of the four maps.
        /// </summary>
        public static readonly IReadOnlyDictionary<TProviderType, string> cVCSProviderTypeIDs = new ReadOnlyDictionary<TProviderType, string>(
            new Dictionary<TProviderType, string>
                {
                    { TProviderType.ePT_None, @"None" },
                    { TProviderType.ePT_CVS, @"CVS" },
                    { TProviderType.ePT_SVN, @"SVN" },
                    { TProviderType.ePT_CloudVCS, @"CloudVCS" },
                    { TProviderType.ePT_SVNU, @"SVN Unicode" },
                    { TProviderType.ePT_GIT, @"GIT" },
                    { TProviderType.ePT_ISR, @"ISR" }
                }
        );
        /// <summary>
        /// Only SVN and GIT map to a non-empty folder name (.svn and .git); every other provider
        /// maps to an empty string.
        /// </summary>
        public static readonly IReadOnlyDictionary<TProviderType, string> cVCSProviderTypeFolders = new ReadOnlyDictionary<TProviderType, string>(
            new Dictionary<TProviderType, string>
                {
                    { TProviderType.ePT_None, @"" },
                    { TProviderType.ePT_CVS, @"" },
                    { TProviderType.ePT_SVN, @".svn" },
                    { TProviderType.ePT_CloudVCS, @"" },
                    { TProviderType.ePT_SVNU, @"" },
                    { TProviderType.ePT_GIT, @".git" },
                    { TProviderType.ePT_ISR, @"" }
                }
        );
        /// <summary>
        /// Display captions per provider, one for each of the seven keys used in
        /// cVCSProviderTypeIDs.
        /// </summary>
        public static readonly IReadOnlyDictionary<TProviderType, string> cVCSProviderTypeCaptions = new ReadOnlyDictionary<TProviderType, string>(
            new Dictionary<TProviderType, string>
                {
                    {
                        TProviderType.ePT_None, @"Don''t Use Version Control System"
                    },
                    {
                        TProviderType.ePT_CVS, @"CVS - Concurrent Versions System"
                    },
                    {
                        TProviderType.ePT_SVN, @"SVN - Subversion"
                    },
                    {
                        TProviderType.ePT_CloudVCS, @"CloudVCS - Cloud Version Control System"
                    },
                    {
                        TProviderType.ePT_SVNU, @"SVN Unicode - SharpSVN"
                    },
                    {
                        TProviderType.ePT_GIT, @"GIT"
                    },
                    {
                        TProviderType.ePT_ISR, @"ISR - Informal Storage Repository"
                    }
                }
        );
        /// <summary>
        /// SVN, GIT and ISR default to true; None, CVS, CloudVCS and SVNU default to false.
        /// </summary>
        public static readonly IReadOnlyDictionary<TProviderType, bool> cVCSProviderTypeDefaultEnabled = new ReadOnlyDictionary<TProviderType, bool>(
            new Dictionary<TProviderType, bool>
                {
                    {
                        TProviderType.ePT_None, false
                    },
                    {
                        TProviderType.ePT_CVS, false
                    },
                    {
                        TProviderType.ePT_SVN, true
                    },
                    {
                        TProviderType.ePT_CloudVCS, false
                    },
                    {
                        TProviderType.ePT_SVNU, false
                    },
                    {
                        TProviderType.ePT_GIT, true
                    },
                    {
                        TProviderType.ePT_ISR, true
                    }
                }
        );

        //--------------------
        // CloudVCS commands
        //--------------------
        public const int C_CLOUDVCS_COLCMD_TOGGLE = 1;
        public const int C_CLOUDVCS_COLCMD_GETSTATUS = 2;

        /// <summary>
        /// The progress commands reuse the values 1 and 2 from the column commands above, so a bare
        /// number cannot tell the two groups apart; the context of use must.
        /// </summary>
        public const int C_CLOUDVCS_PROGRESS_CMD_START = 1;
        public const int C_CLOUDVCS_PROGRESS_CMD_UPDATE = 2;
        public const int C_CLOUDVCS_PROGRESS_CMD_END = 3;
    }
}
