/*
 * Wraps the workspace automation API in extension methods: opening projects and documents through
 * the client's workspace, turning count-and-index accessors into lazily yielded sequences, reading
 * unique ids and handles, and splitting handle strings into a document id and an object id.
 * Project and document loading both go through GetWorkspace, which starts the WorkspaceManager
 * server before fetching the workspace, so callers need no prior setup. GetComparisonRunner
 * separately loads WorkspaceManager.DLL from Utils.MelnotroSystemPath and calls its exported
 * factory through a marshalled delegate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Melnotro.Comparison.Geometry;
using Differences.Interfaces;
using EDP;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Comparison.Helpers
{
    public static class EdpHelper
    {
        /// <summary>
        /// Native imports used only by GetComparisonRunner to load the library and look up its
        /// factory export by name.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr module, string procedureName);

        /// <summary>
        /// Calls StartServer on every call, then requires the DXP workspace object to also
        /// implement IWorkspace; each failure throws its own exception type instead of returning
        /// null, so callers can use the result without checks.
        /// </summary>
        public static IWorkspace GetWorkspace(this IClient client)
        {
            bool startServerResult = client.StartServer("WorkspaceManager");
            if (!startServerResult)
            {
                throw new TypeLoadException("Cannot start WorkspaceManager");
            }
            IDXPWorkSpace dxpWorkspace = client.GetDXPWorkspace();
            if (dxpWorkspace == null)
            {
                throw new InvalidCastException("dxpWorkspace is null");
            }
            IWorkspace workspace = dxpWorkspace as IWorkspace;
            if (workspace == null)
            {
                throw new InvalidCastException("dxpWorkspace is not an IWorkspace");
            }
            return workspace;
        }

        /// <summary>
        /// Uses DM_FileName as the document's identity, so documents are told apart by that value
        /// alone.
        /// </summary>
        public static string GetId(this IDocument document)
        {
            return document.DM_FileName();
        }

        /// <summary>
        /// Checks the path before touching the workspace: an empty or whitespace path throws a
        /// plain Exception and a missing file throws FileNotFoundException, so the server is only
        /// started for an existing file.
        /// </summary>
        public static IProject OpenProject(this IClient client, string projectPath)
        {
            if (string.IsNullOrWhiteSpace(projectPath))
            {
                throw new Exception("Project path is empty");
            }
            if (!File.Exists(projectPath))
            {
                throw new FileNotFoundException($"Project file \"{projectPath}\" not found");
            }
            IWorkspace workspace = client.GetWorkspace();
            IProject project = workspace.DM_OpenProject(projectPath, false);
            if (project == null)
            {
                throw new Exception($"Cannot open project \"{projectPath}\"");
            }
            return project;
        }

        /// <summary>
        /// Unlike OpenProject, does no path checks before passing the path to DM_CloseProject,
        /// though it still starts the server through GetWorkspace.
        /// </summary>
        public static void CloseProject(this IClient client, string projectPath)
        {
            IWorkspace workspace = client.GetWorkspace();
            workspace.DM_CloseProject(projectPath);
        }

        /// <summary>
        /// Compares the project file name with "Free Documents" ignoring case, so "free documents"
        /// also matches.
        /// </summary>
        public static bool IsFreeDocumentsProject(this IProject project)
        {
            return string.Equals(project.DM_ProjectFileName(), "Free Documents", StringComparison.InvariantCultureIgnoreCase);
        }

        public static IDocument LoadDocument(this IClient client, string documentPath)
        {
            if (string.IsNullOrWhiteSpace(documentPath))
            {
                throw new Exception("Document path is empty");
            }
            if (!File.Exists(documentPath))
            {
                throw new FileNotFoundException($"Document \"{documentPath}\" not found");
            }
            IWorkspace workspace = client.GetWorkspace();
            IDocument document = workspace.DM_GetDocumentFromPath(documentPath);
            // A document already known to the workspace is returned at once, so repeated calls do
            // not reopen the file.
            if (document != null)
            {
                return document;
            }
            // Otherwise the file is opened with a kind derived from its path, added to the free
            // documents project, and looked up again by path; that second lookup is the result.
            string documentKind = client.GetDocumentKindFromDocumentPath(documentPath);
            client.OpenDocumentShowOrHide(documentKind, documentPath, true);
            IProject freeDocumentsProject = workspace.DM_FreeDocumentsProject();
            freeDocumentsProject.DM_AddSourceDocument(documentPath);
            return workspace.DM_GetDocumentFromPath(documentPath);
        }

        /// <summary>
        /// Like the other enumerators here, reads the count once up front and yields items by index
        /// lazily, so the underlying object is only queried as the sequence is enumerated.
        /// </summary>
        public static IEnumerable<IDocument> GetDocuments(this IProject project)
        {
            int count = project.DM_LogicalDocumentCount();
            for (int index = 0; index < count; index++)
            {
                yield return project.DM_LogicalDocuments(index);
            }
        }

        public static IEnumerable<ILine> GetLines(this INet net)
        {
            int count = net.DM_LineCount();
            for (int index = 0; index < count; index++)
            {
                yield return net.DM_Lines(index);
            }
        }

        public static IEnumerable<INetItem> GetNetItems(this INet net)
        {
            int count = net.DM_AllNetItemCount();
            for (int index = 0; index < count; index++)
            {
                yield return net.DM_AllNetItems(index);
            }
        }

        public static string GetUniqueId(this IDMObject obj)
        {
            IPart part = obj as IPart;
            if (part != null)
            {
                string uid = part.DM_UniqueId();
                // Part ids lose a leading "$$$", e.g. "$$$ABC" becomes "ABC"; ids without it come
                // back unchanged. Net items use their full unique id, and any other object yields
                // null.
                if (!string.IsNullOrEmpty(uid) && uid.StartsWith("$$$"))
                {
                    uid = uid.Remove(0, "$$$".Length);
                }
                return uid;
            }
            INetItem netItem = obj as INetItem;
            if (netItem != null)
            {
                return netItem.DM_FullUniqueId();
            }
            return null;
        }

        /// <summary>
        /// Picks the handle accessor by document kind, "SCH" or "PCB", matched case-sensitively;
        /// any other kind gives null. Returns true only for a non-empty handle, so an empty string
        /// from either accessor also reports false.
        /// </summary>
        public static bool GetObjectHandle(IDMObject obj, string documentKind, out string handle)
        {
            switch (documentKind)
            {
                case "SCH":
                    handle = obj.DM_SchHandle();
                    break;
                case "PCB":
                    handle = obj.DM_PcbHandle();
                    break;
                default:
                    handle = null;
                    break;
            }
            return !string.IsNullOrEmpty(handle);
        }

        public static IEnumerable<IComponent> GetComponents(this IDocument document)
        {
            int count = document.DM_ComponentCount();
            for (int index = 0; index < count; index++)
            {
                yield return document.DM_Components(index);
            }
        }

        public static IEnumerable<IPart> GetParts(this IComponent component)
        {
            int count = component.DM_SubPartCount();
            for (int i = 0; i < count; i++)
            {
                yield return component.DM_SubParts(i);
            }
        }

        public static IEnumerable<IPin> GetPins(this IComponent component)
        {
            int count = component.DM_PinCount();
            for (int index = 0; index < count; index++)
            {
                // Each pin is cast to IPin, so an element of another type throws
                // InvalidCastException during enumeration.
                yield return (IPin)component.DM_Pins(index);
            }
        }

        public static IEnumerable<IParameter> GetParameters(this IDMObject obj, bool includeSystemParameters)
        {
            int count = obj.DM_ParameterCount();
            for (int index = 0; index < count; index++)
            {
                IParameter parameter = obj.DM_Parameters(index);
                // System parameters are skipped unless includeSystemParameters is true; all other
                // parameters are yielded.
                if (includeSystemParameters || !parameter.DM_IsSystemParameter())
                {
                    yield return parameter;
                }
            }
        }

        /// <summary>
        /// Splits at the last backslash: "A\B\C" gives documentId "A\B" and id "C". Without a
        /// backslash the whole handle is the id and documentId stays empty; a null or empty handle
        /// leaves both empty, and a trailing backslash gives an empty id.
        /// </summary>
        public static void SplitHandle(this string handle, out string documentId, out string id)
        {
            documentId = string.Empty;
            id = string.Empty;
            if (string.IsNullOrEmpty(handle))
            {
                return;
            }
            int index = handle.LastIndexOf('\\');
            if (index == -1)
            {
                id = handle;
                return;
            }
            documentId = handle.Substring(0, index);
            id = handle.Substring(index + 1);
        }

        public static string GetDocumentIdByObjectHandle(this string handle)
        {
            // Only the document part is kept; the object id from the split is discarded.
            SplitHandle(handle, out string documentId, out string id);
            return documentId;
        }

        /// <summary>
        /// Returns null when the object is not an ILine; otherwise builds a segment from the point
        /// (DM_LX, DM_LY) to the point (DM_HX, DM_HY) and sets its handle by calling the supplied
        /// getter with the line itself.
        /// </summary>
        public static Segment DmLineToSegment(object line, Func<IDMObject, string> getHandle)
        {
            ILine dmLine = line as ILine;
            if (dmLine == null)
            {
                return null;
            }
            return new Segment(new Point(dmLine.DM_LX(), dmLine.DM_LY()), new Point(dmLine.DM_HX(), dmLine.DM_HY()))
            {
                Handle = getHandle(dmLine)
            };
        }

        public static IEnumerable<IVariedValueItem> GetVariedValueItems(this IParameter parameter)
        {
            int count = parameter.DM_VariedValueItemCount();
            for (int index = 0; index < count; index++)
            {
                yield return parameter.DM_VariedValueItems(index);
            }
        }

        public static IComparisonRunner GetComparisonRunner()
        {
            // The directory path and file name are concatenated directly, so
            // Utils.MelnotroSystemPath must already end with a directory separator.
            IntPtr hLibSixDll = LoadLibrary(Utils.MelnotroSystemPath + "WorkspaceManager.DLL");
            if (hLibSixDll == IntPtr.Zero)
            {
                throw new DllNotFoundException("Failed to load WorkspaceManager.DLL");
            }
            // The factory is found by export name and wrapped in a delegate; it hands the runner
            // back through its out parameter, and its int return value is not inspected.
            IntPtr pAddressOfFunctionToCall = GetProcAddress(hLibSixDll, "CreateComparisonRunner");
            CreateComparisonRunnerMethod method = Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(CreateComparisonRunnerMethod)) as CreateComparisonRunnerMethod;
            if (method == null)
            {
                throw new EntryPointNotFoundException("Method not found: CreateComparisonRunner");
            }
            method(out IComparisonRunner comparisonRunner);
            return comparisonRunner;
        }

        /// <summary>
        /// Describes the export's signature: stdcall with Unicode strings, returning an int and
        /// passing the runner back as a COM interface through the out parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate int CreateComparisonRunnerMethod([MarshalAs(UnmanagedType.Interface)] out IComparisonRunner runner);
    }
}
