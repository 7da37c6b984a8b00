// Stand-in for the library migrator's contract LibraryMigrator.Contracts.ValueSettingsComponentTemplate: the component template setting of a configuration.
namespace LibraryMigrator.Contracts
{
    public class ValueSettingsComponentTemplate
    {
        public ValueSettingsComponentTemplate()
        {
        }

        public ValueSettingsComponentTemplate(ComponentTemplateAction action, string name, string guid, string revisionGuid, string folderPath)
        {
            Action = action;
            Name = name;
            Guid = guid;
            RevisionGuid = revisionGuid;
            FolderPath = folderPath;
        }

        public ComponentTemplateAction Action { get; set; }

        public string Name { get; set; }

        public string Guid { get; set; }

        public string RevisionGuid { get; set; }

        public string FolderPath { get; set; }
    }
}
