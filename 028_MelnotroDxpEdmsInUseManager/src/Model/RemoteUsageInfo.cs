using System;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// One user's use of a document as the server reports it. Two usages are equal when user,
    /// action and time match.
    /// </summary>
    public class RemoteUsageInfo : ICloneable
    {
        public string UserGuid { get; set; }
        public RemoteUserAction Action { get; set; }
        public DateTime? LastUpdatedAt { get; set; }

        public object Clone() => MemberwiseClone();

        public override bool Equals(object obj) => obj is RemoteUsageInfo other && other.UserGuid == UserGuid
            && other.Action == Action && other.LastUpdatedAt == LastUpdatedAt;

        public override int GetHashCode() => (UserGuid ?? string.Empty).GetHashCode() ^ (int)Action;

        public override string ToString() => $"{UserGuid} [{Action}]";
    }
}
