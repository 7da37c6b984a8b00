/*
 * Key names for per-document option records: path, unique ID, class generation settings, and
 * library and database update flags.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public static class DocumentOptionsFields
    {
        public const string DocumentPath = "DocumentPath";
        public const string ClassGenCcAutoEnabled = "ClassGenCCAutoEnabled";
        public const string ClassGenCcAutoRoomEnabled = "ClassGenCCAutoRoomEnabled";
        public const string ClassGenNcAutoScope = "ClassGenNCAutoScope";
        public const string GenerateClassCluster = "GenerateClassCluster";
        public const string DocumentUniqueId = "DocumentUniqueId";
        public const string DoLibraryUpdate = "DoLibraryUpdate";
        public const string DoDatabaseUpdate = "DoDatabaseUpdate";
    }
}
