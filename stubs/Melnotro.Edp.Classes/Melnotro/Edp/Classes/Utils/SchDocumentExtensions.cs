// Stand-in for the host's schematic document extensions in Melnotro.Edp.Classes.Utils: an object's sheet, the sheet's workspace document and its project.
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Edp.Classes.Utils
{
    public static class SchDocumentExtensions
    {
        /// <summary>The sheet that holds the object, through its owner link; null when it has none.</summary>
        public static ISchDocument GetTopMostSchDocument(this IBasicContainer container)
        {
            return (container as ISch_BasicContainer)?.GetState_OwnerSchDocument() as ISchDocument;
        }

        /// <summary>The workspace's document of the sheet, found by its path; null when the workspace has none.</summary>
        public static IDocument GetServerDocument(this ISchDocument document)
        {
            var path = document?.GetState_DocumentName();
            return string.IsNullOrEmpty(path) ? null : EDP.GlobalVars.EDPWorkspace?.DM_GetDocumentFromPath(path);
        }

        /// <summary>The project that holds the document; null without a document.</summary>
        public static IProject GetDocumentProject(this IDocument document)
        {
            return document?.DM_Project();
        }
    }
}
