// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ComponentTemplateAction: what the migration does about a component template.
namespace LibraryMigrator.Contracts
{
    public enum ComponentTemplateAction
    {
        CreateNew,
        CV_Embedded,
        CV_Internal,
        eSort
    }
}
