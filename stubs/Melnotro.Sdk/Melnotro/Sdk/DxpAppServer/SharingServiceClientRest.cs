// Stand-in for the host SDK's sharing service client Melnotro.Sdk.DxpAppServer.SharingServiceClientRest: a subject made here
// is held in memory with its data and thumbnail, under a new id; no preview is rendered.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;

namespace Melnotro.Sdk.DxpAppServer
{
    public class SharingServiceClientRest
    {
        private static readonly ConcurrentDictionary<string, DTOSubject> subjects = new ConcurrentDictionary<string, DTOSubject>();

        public SharingServiceClientRest(string url, string version)
        {
            Url = url;
        }

        public string Url { get; }

        public async Task<string> CreateSubjectFromData(string sessionId, DTOCreateSubject subject, Stream data, string fileName)
        {
            using (data)
                await data.CopyToAsync(Stream.Null);
            var id = Guid.NewGuid().ToString();
            subjects[id] = new DTOSubject { Id = id, SourceId = subject.SourceId, SharingControl = subject.SharingControl, Preview3DPCBUrl = string.Empty,
                Name = subject.Name, Description = subject.Description, OriginalTimestamp = subject.OriginalTimestamp, Type = subject.Type };
            return id;
        }

        public Task PutSubjectThumbnail(string subjectId, string sessionId, string fileName, byte[] data) => Task.CompletedTask;

        public Task<DTOSubject> GetSubject(string globalSessionID, string sid) => Task.FromResult(subjects[sid]);

        // The subjects held here of the given type, filtered by name and paged when a page size is given.
        public Task<System.Collections.Generic.List<DTOSubject>> GetSharedWithMe(string globalSessionID, string searchTerm, int pageNumber, int pageSize, string objectType)
        {
            var found = System.Linq.Enumerable.Where(subjects.Values, s => s.Type == objectType
                && (string.IsNullOrEmpty(searchTerm) || (s.Name ?? string.Empty).IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) >= 0));
            if (pageSize > 0)
                found = System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(found, pageNumber * pageSize), pageSize);
            return Task.FromResult(System.Linq.Enumerable.ToList(found));
        }

        // Access tokens come from the sign-in service, which is not rebuilt: the stand-in issues an opaque one per request.
        public Task<string> GetSubjectToken(string globalSessionID, string tenantID, string subjectID, int accessLevel) =>
            Task.FromResult(Guid.NewGuid().ToString("N"));

        // A tenant's services are reached under this service's own address here.
        public Task<string> GetServiceUrl(string globalSessionID, string tenantID, string serviceName) =>
            Task.FromResult(Url.TrimEnd('/') + "/" + serviceName.ToLowerInvariant());

        // No share is made through this stand-in, so a subject has none beyond its owner's.
        public Task<System.Collections.Generic.List<DTOSubjectShare>> GetSubjectShares(string globalSessionID, string subjectID) =>
            Task.FromResult(new System.Collections.Generic.List<DTOSubjectShare>());
    }
}
