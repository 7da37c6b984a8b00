/*
 * A host document with no file behind it: load and save report success and do nothing. Its single
 * view, created in the constructor, hosts the project history browser. Dispose disposes that
 * view's editor form.
 */
using System;
using System.Runtime.InteropServices;

namespace ProjectHistory.Hosting
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    internal class ProjectHistoryServerDocument : DXP.ServerDocument, IDisposable
    {
        /// <summary>
        /// ProjectInfo and X2Interactor are assigned before the view is built, because the view's
        /// form reads both from this document when it is constructed.
        /// </summary>
        public ProjectHistoryServerDocument(IServerModule argServerModule, string kind, ProjectInfo projectInfo, string documentPath, string compareMode, string documentName, X2Interactor interactor)
            : base(argServerModule, kind, documentName)
        {
            X2Interactor = interactor;
            ProjectInfo = projectInfo;
            View = new ProjectHistoryServerDocumentView("ProjectHistory", this, documentPath, compareMode);
            AddView(View);
        }

        public ProjectInfo ProjectInfo { get; }

        public X2Interactor X2Interactor { get; }

        public ProjectHistoryServerDocumentView View { get; private set; }

        protected override bool FileLoad()
        {
            return true;
        }

        protected override bool FileSave(string argKind)
        {
            return true;
        }

        public void Dispose()
        {
            View.Frm.Dispose();
        }
    }
}
