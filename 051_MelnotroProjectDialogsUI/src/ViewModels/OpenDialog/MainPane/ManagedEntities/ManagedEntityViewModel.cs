/*
 * Base view model for server folders and projects. It takes the GUID, the HRID as Name, and both
 * timestamps, converted to local time, from the server entity.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    public class ManagedEntityViewModel : ViewModelBase
    {
        public ManagedEntityViewModel(ServerEntity entity)
        {
            Guid = entity.GUID;
            Name = entity.HRID;
            CreatedAt = entity.CREATEDAT.ToLocalTime();
            LastModified = entity.LASTMODIFIEDAT.ToLocalTime();
        }

        public string Guid { get; }

        public virtual string Name { get; }

        public DateTime CreatedAt { get; }

        private string createdAtString;
        /// <summary>
        /// The ref field is handed to EnsureInitialized with the ToString method of this CreatedAt
        /// value as the source of the text.
        /// </summary>
        public string CreatedAtString => EnsureInitialized(ref createdAtString, CreatedAt.ToString);

        public DateTime LastModified { get; internal set; }

        private string lastModifiedString;
        public string LastModifiedString => EnsureInitialized(ref lastModifiedString, LastModified.ToString);
    }
}
