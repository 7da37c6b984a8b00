/*
 * Fixed file extensions and content-type GUID strings for each template kind. Utils pairs each
 * extension array and each GUID with a TTemplateKind in its lookup tables.
 */
namespace Melnotro.TemplateManager.Common
{
    public static class Consts
    {
        /// <summary>
        /// These arrays are shared instances. Utils.GetTemplateFileExtensions hands them out
        /// without copying when the dot is kept.
        /// </summary>
        public static readonly string[] FileTemplateExtensionsSchematic = { ".SchDot" };
        public static readonly string[] FileTemplateExtensionsOutputJob = { ".OutJob" };
        public static readonly string[] FileTemplateExtensionsBOM = { ".BomDot" };
        public static readonly string[] FileTemplateExtensionsDraftsmanSheet = { ".DraftsmanSheetDot" };
        public static readonly string[] FileTemplateExtensionsDraftsmanDocument = { ".DraftsmanDot" };
        public static readonly string[] FileTemplateExtensionsLayerStack = { ".StackupDot" };
        public static readonly string[] FileTemplateExtensionsFootprint = { ".PcbLibDot" };
        /// <summary>
        /// The only kind with more than one extension, so Utils returns both for a project
        /// template.
        /// </summary>
        public static readonly string[] FileTemplateExtensionsProject = { ".PrjPCB", ".PrjMbd" };

        /// <summary>
        /// Stored as uppercase text. Utils looks them up case-insensitively, so a lowercase GUID
        /// still matches.
        /// </summary>
        public const string ContentTypeGuidProject = "FC1A77C8-015E-41BE-8C61-DDB93FE93299";
        public const string ContentTypeGuidSchematic = "864DA83E-1A67-4025-B131-2693EB12AAC6";
        public const string ContentTypeGuidOutputJob = "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE";
        public const string ContentTypeGuidBOM = "4E3E2C3B-8C9A-4F0E-9E0B-2D6C1A4B7F11";
        public const string ContentTypeGuidDraftsmanSheet = "6B1D4A7E-3F52-4C8D-A0E9-5D2B8C7F3A22";
        public const string ContentTypeGuidDraftsmanDocument = "9C2E5B8F-4A63-4D9E-B1FA-6E3C9D8A4B33";
        public const string ContentTypeGuidLayerStack = "2D3F6C9A-5B74-4EAF-82AB-7F4DAE9B5C44";
        public const string ContentTypeGuidFootprint = "7E4A7DAB-6C85-4FB0-93BC-8A5EBFAC6D55";
    }
}
