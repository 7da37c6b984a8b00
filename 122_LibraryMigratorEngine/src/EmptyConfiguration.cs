/*
 * Stands for a configuration with no backing entity: its ObjectId always reports the non-valid
 * object id.
 */
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Engine
{
    public class EmptyConfiguration : IEmptyConfiguration
    {
        public LibraryMigratorEntityId ObjectId
        {
            get
            {
                return LibraryMigratorEntityId.NonValidObjectId;
            }
        }
    }
}
