// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.INotificationSettingsChanged: a configuration told of each edit.
using LibraryMigrator.Contracts.Violations;

namespace LibraryMigrator.Contracts.Interfaces
{
    public interface INotificationSettingsChanged
    {
        void ParameterMappingServerParameterChanged(string prevServerParameter, string serverParameter);

        void ParameterMappingSourceParameterChanged(string serverParameter, string type, string prevSourceParameter, string sourceParameter);

        void ParameterMappingTypeChanged(string serverParameter, string sourceParameter, string type);

        void ParameterMappingAdded(string serverParameter, string sourceParameter, string type);

        void ParameterMappingRemoved(string serverParameter);

        void PartChoiceMappingChanged(string prevNameFieldName, string prevPartNumberFieldName, string nameFieldName, string partNumberFieldName);

        void PartChoiceMappingAdded(string nameFieldName, string partNumberFieldName);

        void PartChoiceMappingRemoved(string nameFieldName, string partNumberFieldName);

        void ViolationLevelChanged(ViolationKind kind, ViolationLevel level);
    }
}
